/*
 * Registers with Host, under Resources paths, the prefab templates that the game and editors
 * instantiate. Each builder lambda adds components through With chains and sets fields that link
 * one prefab to another. Registration order therefore matters: the two boom prefabs exist before
 * Ball and ShipBall take them, and Ball exists before Cannon takes it. The static Castle,
 * TextObject and Shore fields keep the prefabs that the MapEditor scene injects into MapLoadSave
 * by reflection.
 */
using UnityEngine;
using static Example.Kit;

namespace Example
{
    /// <summary>
    /// The prefabs that Resources.Load and the scenes' prefab fields name, as plain objects with the
    /// game's components. Art is a blank placeholder: a sprite that only has a name.
    /// </summary>
    static class Prefabs
    {
        /// <summary>
        /// These stay null until Register runs. The MapEditor scene reads them when it is built.
        /// </summary>
        public static GameObject Castle, TextObject;
        /// <summary>
        /// The array has 19 slots so that indices 1..18 match the names gr01..gr18. Slot 0 is never
        /// filled.
        /// </summary>
        public static readonly GameObject[] Shore = new GameObject[19];

        public static void Register()
        {
            // Both booms are kept in locals because the Ball and ShipBall builders wire them into
            // their controllers.
            var boom = Host.Prefab("Prefabs/Boom", g => g.With<SpriteRenderer>().With<Animator>().With<AudioSource>().With<BoomController>());
            var waterBoom = Host.Prefab("Prefabs/WaterBoom", g => g.With<SpriteRenderer>().With<Animator>().With<AudioSource>().With<BoomController>());
            Host.Prefab("Prefabs/Boom2", g => g.With<SpriteRenderer>().With<Animator>().With<AudioSource>().With<BoomController2>());
            Host.Prefab("Prefabs/UnitText", g => g.With<TextMesh>().With<UnitTextController>());
            Host.Prefab("Prefabs/Skill1", g => g.With<SpriteRenderer>().With<Skill1Controller>());
            Host.Prefab("Prefabs/Skill3", g => g.With<SpriteRenderer>().With<Skill1Controller>());
            Host.Prefab("Prefabs/Fire", g => g.With<SpriteRenderer>().With<FireController>());
            Host.Prefab("Prefabs/Tank", g => g.With<SpriteRenderer>().With<Animator>().With<AudioSource>().With<TankController>());
            Castle = Host.Prefab("Prefabs/Castle", g =>
            {
                g.tag = "Castles";
                // The 2 x 2 box covers the four cells around the whole-number point where a castle
                // stands.
                g.With<SpriteRenderer>().With<Animator>().With<BoxCollider2D>(c => c.size = new Vector2(2, 2)).With<CastleController>();
            });
            var ball = Host.Prefab("Prefabs/Ball", g =>
            {
                g.tag = "Balls";
                g.With<SpriteRenderer>().With<CircleCollider2D>(c => c.radius = 0.25f)
                    .With<BallController>(b => { b.groundBoom = boom; b.waterBoom = waterBoom; });
            });
            Host.Prefab("Prefabs/Cannon", g =>
            {
                g.tag = "Cannons";
                g.With<SpriteRenderer>().With<AudioSource>().With<BoxCollider2D>(c => c.size = new Vector2(2, 2))
                    .With<CannonController>(c => { c.ball = ball; c.spEnabled = Sprite("cannon"); c.spDisabled = Sprite("cannon_off"); });
            });
            Host.Prefab("Prefabs/ShipBall", g =>
            {
                g.tag = "ShipBalls";
                g.With<SpriteRenderer>().With<CircleCollider2D>(c => c.radius = 0.25f)
                    .With<ShipBallController>(b => { b.groundBoom = boom; b.waterBoom = waterBoom; });
            });
            Host.Prefab("Prefabs/ShipCannon", g => g.With<SpriteRenderer>());
            for (int t = 1; t <= 6; t++)
            {
                // A copy is taken inside the loop so that each builder lambda captures its own
                // ship type. Capturing t itself would give every lambda the value t has when the
                // loop ends.
                int type = t;
                Host.Prefab("Prefabs/ShipLevel" + t, g =>
                {
                    g.tag = "Ships";
                    g.With<SpriteRenderer>().With<AudioSource>().With<BoxCollider2D>(c => c.size = new Vector2(0.8f, 1.6f))
                        .With<ShipController>(s => s.shipType = type);
                    // Type 3 lands tanks from its deck; type 5 heals the ships around it.
                    if (type == 3) Obj("Deploy", g).With<BoxCollider2D>(c => c.size = new Vector2(1.2f, 2f)).With<DeployController>().tag = "Deploys";
                    // Type 5 gets a child with a 3-unit circle trigger, tagged "ShipBalls".
                    if (type == 5) Obj("Heal", g).With<CircleCollider2D>(c => c.radius = 3).With<HealController>().tag = "ShipBalls";
                });
            }
            Host.Prefab("Prefabs/Wall", g => g.With<SpriteRenderer>());
            Host.Prefab("Prefabs/Ruin", g => g.With<SpriteRenderer>());
            Host.Prefab("Prefabs/Fill", g => g.With<SpriteRenderer>());

            // Land is one tile for the game and both editors: a 2D trigger for the game, a 3D box for
            // MapLoadSave's raycasts, and the sprite name MapLoadSave tells land by.
            var land = Host.Prefab("Prefabs/gr05", g => g.With<SpriteRenderer>(r => r.sprite = Sprite("grass2x2_4"))
                .With<BoxCollider>().With<BoxCollider2D>());
            // Fills Shore[1..18] with prefabs named gr01..gr18, from the "00" format. Index 5
            // reuses the land prefab registered just above instead of making a shore tile.
            for (int i = 1; i <= 18; i++)
            {
                string n = "gr" + i.ToString("00");
                // n is declared inside the loop body, so each lambda gets its own sprite name, for
                // example "shore_gr07" for i = 7.
                Shore[i] = i == 5 ? land : Host.Prefab("Prefabs/" + n, g => g.With<SpriteRenderer>(r => r.sprite = Sprite("shore_" + n)).With<BoxCollider>());
            }
            Host.Prefab("Prefabs/tet", g => g.With<SpriteRenderer>());
            Host.Prefab("Prefabs/cur0", g => g.With<SpriteRenderer>());
            // MapEditor passes this prefab's transform to MapLoadSave's textObject field.
            TextObject = Host.Prefab("Prefabs/LevelFileText", g => g.With<UnityEngine.UI.Text>());
        }
    }
}
