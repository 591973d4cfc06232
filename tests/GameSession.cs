using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>A game started the way a player starts it: main menu, New game, the info board gone.</summary>
    public abstract class GameSession : Session
    {
        protected LevelController Level => GameObject.Find("GameCamera").GetComponent<LevelController>();

        protected void StartGame()
        {
            Start("MainMenu");
            Run("wait 0.1", "click Button1", "wait 2.8");
            Assert.Equal("Game", Run("scene"));
            Run("wait 7.5");
        }

        /// <summary>The pointer to world point (x, y), held a second so the cursor follows, then released.</summary>
        protected void Aim(float x, float y) => Run($"mouse {640 + 20 * x} {400 + 20 * y}", "down", "wait 1", "up");

        /// <summary>Home castle, cannons at the given points, Done, and the battle under way.</summary>
        protected void StartBattle(params (float x, float y)[] cannons)
        {
            Aim(-6, 5);
            Run("click RightButton", "wait 4.5");
            foreach (var (x, y) in cannons)
            {
                Aim(x, y);
                Run("click RightButton");
            }
            Run("click SmallButton3", "wait 4.5");
            Assert.Equal("GameMode = 2", Run("prefs GameMode"));
        }

        protected static List<T> All<T>(string layer)
        {
            var list = new List<T>();
            foreach (Transform t in GameObject.Find(layer).transform) list.Add(t.GetComponent<T>());
            return list;
        }

        protected static int Count(string layer) => GameObject.Find(layer).transform.childCount;

        /// <summary>Cell (col, row) of the grid under world point (x, y) the way GameTouch reads it.</summary>
        protected static (int col, int row) Cell(float x, float y) => ((int)(x + 20.9f), (int)(40 - (y + 18.9f)));
    }
}
