/*
 * Drives one tank on a grid. Every four seconds it picks one of eight neighbouring cells at random
 * and turns to face it. It then steps there, or, if the cell touches a castle or cannon, stays put
 * and damages it. The target is clamped to the map and checked against tanks, castles, cannons and
 * the LevelController terrain arrays. TakeDamage replaces the tank with an explosion.
 */
using UnityEngine;

public class TankController : MonoBehaviour {
	/// <summary>
	/// Set while the current act hit a castle or cannon with health left; read every frame to
	/// choose the animation state.
	/// </summary>
	public bool atk; 


	/// <summary>
	/// Seconds since the last act; an act runs once this passes 4.
	/// </summary>
	float wt;
	float tpx,tpy;
	int move;
	/// <summary>
	/// Direction whose turn is currently applied; -1 means the tank still faces up with nothing to
	/// undo.
	/// </summary>
	int oldMove;
	bool moveOK;


	void Start () {
		move = Random.Range(0,4);
		oldMove = -1;
		atk = false;

	}


	void Update () {
		wt += Time.deltaTime;
		if(wt>4){
			wt = 0;
			// The tank attacks only in an act that finds a castle or cannon in its way.
			atk = false;
			// Random.Range with ints excludes the upper bound, giving 0 to 7: 0-2 are the row
			// above from left to right, 3 and 4 are left and right, and 5-7 are the row below.
			move = Random.Range(0,8);
	// вычисляем новые координаты
			if(move == 0){
				tpx = transform.position.x - 1;
				tpy = transform.position.y + 1;
				
			}
			
			
			if(move == 1){
				tpx = transform.position.x;
				tpy = transform.position.y + 1;
				
			}
			
			
			if(move == 2){
				tpx = transform.position.x + 1;
				tpy = transform.position.y + 1;
				
			}	
			
			
			if(move == 3){
				tpx = transform.position.x - 1;
				tpy = transform.position.y + 0;
				
			}
			
			
			if(move == 4){
				tpx = transform.position.x + 1;
				tpy = transform.position.y + 0;
				
			}
			
			
			if(move == 5){
				tpx = transform.position.x - 1;
				tpy = transform.position.y - 1;
				
			}
			
			
			if(move == 6){
				tpx = transform.position.x;
				tpy = transform.position.y - 1;
				
			}
			
			
			if(move == 7){
				tpx = transform.position.x + 1;
				tpy = transform.position.y - 1;
				
			}
			

// Разварачиваем танки и пушки в новом направлении

			if(oldMove == 0){
				transform.Rotate(0,0,-45);
			}

			if(oldMove == 2){
				transform.Rotate(0,0,45);
			}

			if(oldMove == 3){
				transform.Rotate(0,0,-90);
			}
			
			if(oldMove == 4){
				transform.Rotate(0,0,90);
			}

			if(oldMove == 5){
				transform.Rotate(0,0,-135);
			}
			
			if(oldMove == 6){
				transform.Rotate(0,0,-180);
			}

			if(oldMove == 7){
				transform.Rotate(0,0,135);
			}

			
			
			// Rotate is relative, so the previous direction's turn is undone above before the new
			// one is applied; direction 1 needs no turn. For example, old 4 then new 0 gives +90
			// then +45, so the tank ends at +45, facing up-left.
			if(move == 0){
				transform.Rotate(0,0,45);
			}
			
			if(move == 2){
				transform.Rotate(0,0,-45);
			}
			
			if(move == 3){
				transform.Rotate(0,0,90);
			}
			
			if(move == 4){
				transform.Rotate(0,0,-90);
			}

			if(move == 5){
				transform.Rotate(0,0,135);
			}
			
			if(move == 6){
				transform.Rotate(0,0,180);
			}

			if(move == 7){
				transform.Rotate(0,0,-135);
			}


			// Recorded before the blocking checks, so a blocked act still counts as the turn now
			// applied.
			oldMove = move;


//Границы карты

			if(tpx < -19.5f){
				// At a map edge the clamped target can equal the tank's own cell, which the tank
				// check below then treats as occupied.
				tpx = -19.5f;
			}

			if(tpx > 19.5f){
				tpx = 19.5f;
			}

			if(tpy < -19.5f){
				tpy = -19.5f;
			}

			if(tpy > 19.5f){
				tpy = 19.5f;
			}

// безопасный массив мап из LevelController
			float mx = tpx + 40; 
			// The +40 offset keeps both values positive, so the int casts below floor instead of
			// truncating toward zero. A tpx of -19.5 maps to column 1 and 19.5 to column 40.
			float my = tpy + 40; 
			moveOK = true;

			//Ограничиваем передвижение танков

			for(int i=0; i<GameObject.Find("TanksLayer").transform.childCount; i++){
				// Blocks a target that exactly equals any tank's position, this tank's own
				// included.
				if(tpx == GameObject.Find("TanksLayer").transform.GetChild(i).transform.position.x){
					if(tpy == GameObject.Find("TanksLayer").transform.GetChild(i).transform.position.y){
						moveOK = false;
					}
				}
			}

			for(int i=0; i<GameObject.Find("CastlesLayer").transform.childCount; i++){
				// A castle blocks targets inside the open 2x2 square around its centre.
				if(tpx > GameObject.Find("CastlesLayer").transform.GetChild(i).transform.position.x-1){
					if(tpx < GameObject.Find("CastlesLayer").transform.GetChild(i).transform.position.x+1){
						if(tpy > GameObject.Find("CastlesLayer").transform.GetChild(i).transform.position.y-1){
							if(tpy < GameObject.Find("CastlesLayer").transform.GetChild(i).transform.position.y+1){
								moveOK = false;
								// A castle with no health left still blocks the cell but takes no
								// damage and plays no sound.
								if(GameObject.Find("CastlesLayer").transform.GetChild(i).GetComponent<CastleController>().health >0){
									atk = true;
									GameObject.Find("CastlesLayer").transform.GetChild(i).GetComponent<CastleController>().TakeDamage(5);
									GetComponent<AudioSource>().Play();
									// The pan follows the tank's side of the map, so an x of 10
									// gives 0.5 to the right.
									GetComponent<AudioSource>().panStereo = transform.position.x/20;
									GetComponent<AudioSource>().volume =  PlayerPrefs.GetFloat("Option1");
								}
								// The tank stays on its current cell.
								tpx = transform.position.x;
								tpy = transform.position.y;
								move = -1;

							}
						}
					}
				}
			}



			for(int i=0; i<GameObject.Find("CannonsLayer").transform.childCount; i++){
				if(tpx > GameObject.Find("CannonsLayer").transform.GetChild(i).transform.position.x-1){
					if(tpx < GameObject.Find("CannonsLayer").transform.GetChild(i).transform.position.x+1){
						if(tpy > GameObject.Find("CannonsLayer").transform.GetChild(i).transform.position.y-1){
							if(tpy < GameObject.Find("CannonsLayer").transform.GetChild(i).transform.position.y+1){
								moveOK = false;
								// Cannons are handled like castles, using their own health field.
								if(GameObject.Find("CannonsLayer").transform.GetChild(i).GetComponent<CannonController>().cannonHealth >0){
									atk = true;
									GameObject.Find("CannonsLayer").transform.GetChild(i).GetComponent<CannonController>().TakeDamage(5);
									GetComponent<AudioSource>().Play();
									GetComponent<AudioSource>().panStereo = transform.position.x/20;
									GetComponent<AudioSource>().volume =  PlayerPrefs.GetFloat("Option1");
								}
								tpx = transform.position.x;
								tpy = transform.position.y;
								move = -1;
								
							}
						}
					}
				}
			}


// проверяем танки на столкновения с ландшафтом

			if(GameObject.Find("GameCamera").GetComponent<LevelController>().mapArray[(int)mx+21-40, 40-((int)my+20-40)] == 5){
				if(GameObject.Find("GameCamera").GetComponent<LevelController>().wallArray[(int)mx+21-40, 40-((int)my+20-40)] != 5){
					if(moveOK){
						transform.position = new Vector3(tpx,tpy,transform.position.z);
					}
				}
				

			}
		}


		// Runs every frame, so the attack animation holds until the next act clears the flag.
		if(atk){
			GetComponent<Animator>().SetInteger("TankSost",1);
		}

		if(!atk){
			GetComponent<Animator>().SetInteger("TankSost",0);
		}

	}

	public void TakeDamage(){
		// Spawns the Boom2 explosion under GroundBoomLayer with the tank's position and rotation,
		// then destroys the tank.
		GameObject crash = Instantiate (Resources.Load ("Prefabs/Boom2")) as GameObject;
		crash.name = gameObject.name+"TankCrash";
		crash.transform.parent = GameObject.Find ("GroundBoomLayer").transform;
		crash.transform.position = gameObject.transform.position;
		crash.transform.eulerAngles= gameObject.transform.eulerAngles;
		Destroy(gameObject);
	
	}

	public void SelectTankSost(int sost){

	}
}
