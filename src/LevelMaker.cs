/*
 * Builds one floor of a side-scrolling level by instantiating floor, crate, door and enemy prefabs
 * in columns two units apart along x, and parents most of them to this object. MakeLevel drives
 * the whole pass. It lays a main path whose height shifts by two units at random, and after the
 * first columns it adds a second row kept five units higher. The private iMileMarker holds the
 * current column's x, and every spawn helper reads it, so the choice of enemy, door and crate
 * depends on how far into the level the column is. Higher difficulty makes the level longer and
 * unlocks tougher enemy types.
 */
using UnityEngine;

public class LevelMaker : MonoBehaviour {

	public GameObject prefab_playermans;
	public GameObject prefab_solidFloor;
	public GameObject prefab_dropFloor;
	public GameObject prefab_crate32;
	public GameObject prefab_crate16;
	public GameObject prefab_changeUp;
	public GameObject prefab_basicDoor;
	public GameObject prefab_ladyDoor;
	public GameObject prefab_exitDoor;

	public GameObject prefab_milady;
	public GameObject prefab_baseEnemy;
	public GameObject prefab_rangerEnemy;
	public GameObject prefab_paladinEnemy;
	public GameObject prefab_harrierEnemy;
	public GameObject prefab_bardEnemy;
	public GameObject prefab_wizardEnemy;
	public GameObject prefab_sharpshooterEnemy;
	public GameObject prefab_dragonEnemy;

	/// <summary>
	/// MakeLevel sets this before each column's spawns, and the helper methods read it. After the
	/// loop it holds the last column's x, which places the exit.
	/// </summary>
	private int iMileMarker;
	
	public int iLevelDifficulty;

	/// <summary>
	/// Enemies are suppressed while iMileMarker is below this value. Doors, floor pops and funhouse
	/// steps are suppressed while it is not above it. This gives each level a calm opening stretch.
	/// </summary>
	public int MileMarkerSafetyRange = 40;

	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// Reuses the given player, or creates one that survives scene loads, and moves it to the
	/// origin. It then builds the whole level and returns the player.
	/// </summary>
	public GameObject MakeLevel(int _iLevelDifficulty, GameObject playerObject){
		iLevelDifficulty = _iLevelDifficulty;
		if (playerObject == null){
			playerObject = GameObject.Instantiate(prefab_playermans);
			playerObject.name = "PlayerMans";
			Object.DontDestroyOnLoad(playerObject);
		}

		playerObject.transform.position = new Vector3( 0f, 0f, 0f );
		playerObject.SetActive(true);

		float fYLevelUpperFloor = -4f;
		float fYLevelDownFloor = fYLevelUpperFloor + 5f;
		iMileMarker = 0;
		bool bJustPoppedUpOnNextTile = false;
		bool bPreviousUpperTileHoldsSmallCrate = false;
		bool bPreviousLowerTileHoldsSmallCrate = false;

		GameObject enemyPrefabToUse = null;

		float fNextPropSpawnY = fYLevelUpperFloor + 0.75f;

		Debug.Log("Making new floor!");

		// Stacks twenty changeUp props two units apart at x = -2, starting 0.75 above the starting
		// floor, so at y = -3.25, -1.25 and so on.
		for (int i=0; i<20; ++i){
			PlaceFloorPrefabAtLocation(new Vector3(-2f, fNextPropSpawnY, 0f), prefab_changeUp, false, ref bPreviousUpperTileHoldsSmallCrate);
			fNextPropSpawnY += 2f;
		}

		// The column count grows with difficulty: difficulty 1 runs i = 0, 2, ..., 138, which is
		// 70 columns.
		for (int i=0; i<100 + 40*iLevelDifficulty; i+=2){
			iMileMarker = i;
			enemyPrefabToUse = null;
			// The crate flag still describes the previous column here, because
			// PlaceFloorPrefabAtLocation overwrites it only further down. A small crate just
			// behind makes a ranged enemy likely.
			if (bPreviousUpperTileHoldsSmallCrate && Random.value < 0.5f){
				enemyPrefabToUse = GetRangerTypeBasedOnMileMarker();
			}else if (Random.value < 0.2f){
				enemyPrefabToUse = GetRandomEnemy();
			}
			bool bIncrementDoesNotDrop = false;
			// Second half of a funhouse step: the column after the flag was set gets a floor plus
			// a changeUp, and the main path rises by two units.
			if (bJustPoppedUpOnNextTile){
				PlaceFloorPrefabAtLocation(new Vector3(i, fYLevelUpperFloor, 0f), prefab_solidFloor, false, ref bPreviousUpperTileHoldsSmallCrate);
				PlaceFloorPrefabAtLocation(new Vector3(i, fYLevelUpperFloor+1.25f, 0f), prefab_changeUp, false, ref bPreviousUpperTileHoldsSmallCrate);
				fYLevelUpperFloor += 2f;
				bIncrementDoesNotDrop = true;
				bJustPoppedUpOnNextTile = false;
			}else if (Random.value <= 0.08f && iMileMarker > MileMarkerSafetyRange){	// pop!
				PlaceFloorPrefabAtLocation(new Vector3(i, fYLevelUpperFloor-0.75f, 0f), prefab_changeUp, false, ref bPreviousUpperTileHoldsSmallCrate);
				fYLevelUpperFloor -= 2f;
				PlaceFloorPrefabAtLocation(new Vector3(i, fYLevelUpperFloor, 0f), prefab_solidFloor, false, ref bPreviousUpperTileHoldsSmallCrate);
			}else{
				PlaceFloorPrefabAtLocation(new Vector3(i, fYLevelUpperFloor, 0f), prefab_solidFloor, true, ref bPreviousUpperTileHoldsSmallCrate);
			}
			if (enemyPrefabToUse != null){
				PlaceEnemyPrefabAtLocation(new Vector3(i, fYLevelUpperFloor, 0f), enemyPrefabToUse);
			}
			// Marks the next column to rise. Setting bIncrementDoesNotDrop also turns this
			// column's lower tile into a drop floor.
			if (Random.value <= 0.1f && iMileMarker > MileMarkerSafetyRange){	// funhouse!
				bJustPoppedUpOnNextTile = true;
				bIncrementDoesNotDrop = true;
			}

			// The lower row starts only at x = 24 and never appears on difficulty 0.
			if (iMileMarker < 24 || iLevelDifficulty == 0){
				continue;
			}

			enemyPrefabToUse = null;
			if (bPreviousLowerTileHoldsSmallCrate && Random.value < 0.2f){
				enemyPrefabToUse = GetRangerTypeBasedOnMileMarker();
			}else if (Random.value < 0.05f){
				enemyPrefabToUse = GetRandomEnemy();
			}
			Vector3 floorLoc = new Vector3(i, fYLevelDownFloor, 0f);
			GameObject floorPref = prefab_solidFloor;
			if (Random.value < 0.2f  ||  bIncrementDoesNotDrop){
				floorPref = prefab_dropFloor;
			}
			bool bMaybeCrates = (floorPref != prefab_dropFloor);
			PlaceFloorPrefabAtLocation(floorLoc, floorPref, bMaybeCrates, ref bPreviousLowerTileHoldsSmallCrate);
			if (enemyPrefabToUse != null){
				PlaceEnemyPrefabAtLocation(floorLoc, enemyPrefabToUse);
			}
			// After a rise, the lower row is resynced to five units above the new main path. While
			// a rise is still pending, the sync waits for the next column.
			if (!bJustPoppedUpOnNextTile){
				if (bIncrementDoesNotDrop){
					fYLevelDownFloor = fYLevelUpperFloor + 5f;
				}
			}
			bIncrementDoesNotDrop = false;	// reset
		}

		// make beginning-end exit door
		fNextPropSpawnY = fYLevelUpperFloor + 0.75f;
		// Places a closing floor tile and the exit door one column past the last loop column.
		PlaceFloorPrefabAtLocation( new Vector3(iMileMarker+2, fYLevelUpperFloor, 0f), prefab_solidFloor, false, ref bPreviousUpperTileHoldsSmallCrate);
		GameObject exitDoor = GameObject.Instantiate(prefab_exitDoor);
		Vector3 exitDoorPosition = new Vector3(iMileMarker+2, fYLevelUpperFloor, 0f);
		exitDoorPosition.y += 1.75f;
		exitDoor.transform.position = exitDoorPosition;
		exitDoor.transform.parent = transform;

		// those high levels need some pressure
		for (int i=5; i<iLevelDifficulty; i+=4){
			PlaceEnemyPrefabAtLocation(new Vector3(iMileMarker-Random.Range(4,11), fYLevelUpperFloor+Random.Range(3,7), 0f), prefab_dragonEnemy);
		}
			
		// finish level w/fun balloons
		for (int i=0; i<20; ++i){
			PlaceFloorPrefabAtLocation(new Vector3(iMileMarker+4, fNextPropSpawnY, 0f), prefab_changeUp, false, ref bPreviousUpperTileHoldsSmallCrate);
			fNextPropSpawnY += 2f;
		}

		// The displayed floor number is one-based, so difficulty 0 shows floor 1.
		GUIManager guiManager = GameObject.Find("GUIManager").GetComponent<GUIManager>();
		if (guiManager != null){
			guiManager.iFloorNumber = iLevelDifficulty + 1;
			guiManager.fNewFloorTimer = 7f;
		}
		return playerObject;
	}

	/// <summary>
	/// Ranged pick: sharpshooter above difficulty 4, otherwise ranger. From x = 100 on difficulty 3
	/// and up, a harrier may replace it with chance (x - 100) / 100, capped at 0.5. For example, x
	/// = 130 gives 0.3, and from x = 150 on the chance stays at 0.5.
	/// </summary>
	GameObject GetRangerTypeBasedOnMileMarker(){
		GameObject rangerTypeEnemy;
		if (iLevelDifficulty > 4){
			rangerTypeEnemy = prefab_sharpshooterEnemy;
		}else{
			rangerTypeEnemy = prefab_rangerEnemy;
		}
		if (iMileMarker < 100 || iLevelDifficulty < 3){
			return rangerTypeEnemy;
		}
		float fMarkerChanceValue = (iMileMarker-100)/100f;
		if (fMarkerChanceValue > 0.5f){
			fMarkerChanceValue = 0.5f;
		}
		if (Random.value < fMarkerChanceValue){
			return prefab_harrierEnemy;
		}else{
			return rangerTypeEnemy;
		}
	}

	/// <summary>
	/// A single roll is checked against rising thresholds, so the order of checks decides each
	/// band. Below 0.12 past x = 30 gives a milady. Next, difficulty 0 falls back to the base
	/// enemy. Below 0.27 gives a paladin from difficulty 2, and below 0.47 a ranged type. On
	/// difficulty 1, a roll of 0.2 skips the paladin and becomes a ranged enemy.
	/// </summary>
	GameObject GetRandomEnemy(){
		float fRandomValue = Random.value;
		if (fRandomValue < 0.12f  &&  iMileMarker > 30){
			return prefab_milady;
		}
		if (iLevelDifficulty == 0){
			return prefab_baseEnemy;
		}
		if (fRandomValue < 0.27f  &&  iLevelDifficulty > 1){
			return prefab_paladinEnemy;
		}
		if (fRandomValue < 0.47f ){
			return GetRangerTypeBasedOnMileMarker();
		}
		if (iMileMarker < 100 || iLevelDifficulty <= 3){
			return prefab_baseEnemy;
		}
		// This point is reached only with difficulty above 3, so the bonus is always 0.2 here.
		// That means a bard below 0.4, a wizard below 0.8 and the base enemy otherwise.
		fRandomValue = Random.value;
		float fGreaterThan3Bonus = 0f;
		if (iLevelDifficulty >= 4){
			fGreaterThan3Bonus = 0.2f;
		}
		if (fRandomValue < (0.2f + fGreaterThan3Bonus)){
			return prefab_bardEnemy;
		}
		if (fRandomValue < (0.4f + fGreaterThan3Bonus + fGreaterThan3Bonus)){
			return prefab_wizardEnemy;
		}
		return prefab_baseEnemy;
	}

	/// <summary>
	/// Always resets the crate flag first, then spawns the tile. With bMaybeCrates, 20% of tiles
	/// get a crate, and a fifth of those crates are the large one. Otherwise, 35% of tiles past the
	/// safe range get a door.
	/// </summary>
	void PlaceFloorPrefabAtLocation(Vector3 vLoc, GameObject prefabObject, bool bMaybeCrates, ref bool bPlacedSmallCrate){
		bPlacedSmallCrate = false;
		GameObject floorObject = GameObject.Instantiate(prefabObject);
		floorObject.transform.position = vLoc;
		floorObject.layer = prefabObject.layer;
		floorObject.transform.parent = transform;
		float cratePositioningOffset = 0.25f;
		if (bMaybeCrates && Random.value < 0.2f){
			GameObject cratePrefabToUse = (Random.value < 0.2f) ? prefab_crate32 : prefab_crate16;
			bPlacedSmallCrate = (cratePrefabToUse == prefab_crate16);
			floorObject = GameObject.Instantiate(cratePrefabToUse);
			float cubesize = floorObject.GetComponent<BoxCollider2D>().size.y;
			// Rests the crate's bottom 0.25 above the tile origin; a collider height of 1 puts its
			// centre 0.75 above it.
			float desiredTopOffset = cubesize*0.5f + cratePositioningOffset;
			Vector3 iterationLoc = vLoc;
			iterationLoc.y += desiredTopOffset;
			floorObject.transform.position = iterationLoc;
		}else if (bMaybeCrates && Random.value < 0.35f  &&  iMileMarker > MileMarkerSafetyRange){
			GameObject doorObject = GameObject.Instantiate(GetRandomDoor());
			Vector3 iterationLoc = vLoc;
			iterationLoc.y += 1.75f;
			doorObject.transform.position = iterationLoc;
			doorObject.transform.parent = transform;
		}
	}

	/// <summary>
	/// Only basic doors appear before x = 60; after that, 30% are lady doors.
	/// </summary>
	GameObject GetRandomDoor(){
		if (iMileMarker < 60){
			return prefab_basicDoor;
		}
		float fRandomValue = Random.value;
		if (fRandomValue <= 0.3f){
			return prefab_ladyDoor;
		}else{
			return prefab_basicDoor;
		}
	}

	void PlaceEnemyPrefabAtLocation(Vector3 baddieLocation, GameObject enemyPrefab){
		// The comparison is strict, so enemies can appear from x = 40 on. Dragons placed after the
		// loop use the final x, which is always past this point.
		if (iMileMarker < MileMarkerSafetyRange){
			return;
		}
		GameObject enemyObject = GameObject.Instantiate(enemyPrefab);
		Vector3 enemyLoc = baddieLocation;
		// Lifts the enemy so the bottom of its collider sits 0.55 above the tile origin.
		enemyLoc.y += 0.55f + enemyObject.GetComponent<BoxCollider2D>().size.y*0.5f;
		enemyObject.transform.position = enemyLoc;
	}

	// Update is called once per frame
	void Update () {

	}
}
