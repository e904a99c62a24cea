/*
 * Runs a tile-matching puzzle board. It builds a level by swapping template tiles for randomly
 * chosen prefabs in pairs, rearranges the matchable tiles, handles click selection and pair
 * matching, and tracks score, combo multiplier and a countdown. Freedom checks use each tile's
 * potentialPos rather than its transform. Shuffling, selection, hints, bird freeing and darkening
 * all share those checks. SetupLevel must run first, since it fills allTiles and potentialPos.
 * Shuffle and every match end in SetDarkeners, which places tiles from potentialPos, frees birds
 * and reframes the camera.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Firebase.Analytics;

/// <summary>
/// Update handles input and timers only in Playing. ResumeTimer sets that state, while PauseTimer
/// and LeaveGame set Menu.
/// </summary>
public enum GameState { GameOver, Playing, Paused, Menu, InstantReplay, DangerZone, Tutorial, AddText };

public class GameControl : MonoBehaviour {

	/// <summary>
	/// Prefab order must match the current tile set's sprite arrays, because GetSpriteForTilePrefab
	/// maps a prefab to its sprite by index in these lists.
	/// </summary>
	public List<Tile> allFlowerPrefabs = new List<Tile>();
	public List<Tile> allSeasonPrefabs = new List<Tile>();
	public List<Tile> allTilePrefabs = new List<Tile>();
	public GameObject[] levels;

	/// <summary>
	/// Live tiles on the board. RemoveTile takes matched tiles and freed birds out of it, and the
	/// game is complete when it is empty.
	/// </summary>
	public List<Tile> allTiles = new List<Tile>();
	/// <summary>
	/// First tile of a pending pair. It is cleared after any second click, and reset when a level
	/// is set up.
	/// </summary>
	public Tile selectedTile;

	public Transform tileBoard;
	public Camera gameCamera;
	public Transform selectionHighlight;
	public GameObject darkenerPrefab;

	public Tile birdPrefab;
	public Tile goldPrefab;

	public int currentLevel;

	/// <summary>
	/// Last instance whose Awake ran. Other code reaches the controller through it.
	/// </summary>
	public static GameControl Instance;
	public float timerCountUp;
	/// <summary>
	/// A zero or negative value means no countdown runs. Update only counts down while the value is
	/// positive.
	/// </summary>
	public float timerCountDown;
	public float timerCountDownInitial;

	/// <summary>
	/// Cap on failed placements in Shuffle before it falls back to plain random permutations.
	/// </summary>
	public int maxSolutionTries = 10000;
	/// <summary>
	/// After this many failures since the last checkpoint reset, Shuffle drops its saved partial
	/// layout and restarts from nothing.
	/// </summary>
	public int goodLoopLimit = 1000;

	public GameState gameState;
	/// <summary>
	/// Starts at 1 and multiplies every match's base score. It rises once per three matches and
	/// drops when multiplierDecay runs out.
	/// </summary>
	public int currentMultiplier;
    public int currentScore;

    public GameObject TileCanvasPrefab;

    /// <summary>
    /// Seconds left before the multiplier drops a step. At zero or below, no decay runs.
    /// </summary>
    public float multiplierDecay;
    /// <summary>
    /// Matches counted toward the next multiplier raise. Every third match resets it to zero.
    /// </summary>
    public int comboMatches;
    public int highestMultiplier;

    /// <summary>
    /// Base points per matched pair, by the type of the first tile passed to MatchTwoTiles, before
    /// the multiplier is applied.
    /// </summary>
    public int baseNormalTileScore = 10;
    public int baseFlowerTileScore = 40;
    public int baseSeasonTileScore = 40;
    public int baseBirdTileScore = 50;
    public int baseGoldTileScore = 50;

    public ParticleSystem puff;

    public Canvas scoreBox;

    public List<AudioClip> musicClips = new List<AudioClip>();
    public int currentMusicClip;
    public AudioSource musicSource;

    public MenuControl menuControl;

    void Awake ()
	{
        Application.targetFrameRate = 60;
        // Set in Awake so that other components' Start and Update calls can already use Instance.
        Instance = this;
    }

    void Start() {
        // In test mode, logs any two children of a level template placed within 0.3 units of each
        // other. Each overlapping pair is logged twice, once from each side.
        if (MenuControl.Instance.testMode) {
            foreach (GameObject go in levels) {
                foreach (Transform child1 in go.transform) {
                    foreach (Transform child2 in go.transform) {
                        if (child1 != child2 && Vector3.Distance(child1.transform.localPosition, child2.transform.localPosition) < 0.3f) {
                            Debug.Log(go.name + ": overlap - " + child1.name + " at " + child1.transform.localPosition.ToString());
                        }
                    }
                }
            }
        }
    }

    void Update ()
    {
        // When a track ends and music is enabled, this advances to the next clip. It wraps to the
        // first clip after the last.
        if (!musicSource.isPlaying && menuControl.mainMenu.settingsMenu.musicOn) {
            currentMusicClip++;
            if (currentMusicClip == musicClips.Count)
                currentMusicClip = 0;
            PlayMusic();
        }

        // Clicks and all timers are frozen while the tutorial, shuffle or out-of-time panel is
        // open, or when the state is not Playing.
        if (gameState == GameState.Playing && !menuControl.gameUI.tutorialPanel.activeInHierarchy && !menuControl.gameUI.shufflePanel.activeInHierarchy && 
            !menuControl.gameUI.outOfTimePanel.activeInHierarchy) {
            if (Input.GetMouseButtonUp (0)) {

                RaycastHit hit;
				Ray ray = gameCamera.ScreenPointToRay (Input.mousePosition);
				// The collider can sit on a child of the tile, so the Tile is looked up in the
				// parents of the hit.
				if (Physics.Raycast (ray, out hit)) {
					if (hit.collider.GetComponentInParent<Tile> () != null) {
						SelectTile (hit.collider.GetComponentInParent<Tile>());
					}
				}
			}

            timerCountUp += Time.deltaTime;

            // The out-of-time panel fires once, on the frame the countdown crosses zero. After
            // that the value is no longer positive, so the check stops.
            if (timerCountDown > 0) {
                timerCountDown -= Time.deltaTime;
                if (timerCountDown <= 0) {
                    MenuControl.Instance.gameUI.ShowOutOfTimePanel();
                }
            }

            // LowerMultiplier restarts this timer while the multiplier is still above 1. Once the
            // multiplier is back at 1, decay stops.
            if (multiplierDecay > 0) {
                multiplierDecay -= Time.deltaTime;
                if (multiplierDecay <= 0) {
                    LowerMultiplier();
                }
            }

		}
	}

    public void ResumeTimer() {
        gameState = GameState.Playing;
    }

    /// <summary>
    /// Moving out of Playing freezes input, the countdown and multiplier decay, because Update
    /// checks the state.
    /// </summary>
    public void PauseTimer() {
        gameState = GameState.Menu;
    }

    public void AddTime() {
        // Adds 30 seconds to the countdown. If it had run out, the positive value makes Update
        // resume counting.
        timerCountDown += 30;
        PlaySound("AddTime");
    }

    public void Remove3Pairs() {
        // Matches up to three random pairs directly, ignoring whether the tiles are free. Gold and
        // bird tiles are never picked. An iteration does nothing once fewer than two matchable
        // tiles remain.
        for (int i = 0; i < 3; i++) {
            List<Tile> matchableTiles = new List<Tile>();
            matchableTiles.AddRange(GetTilesOfType(TileType.Flower));
            matchableTiles.AddRange(GetTilesOfType(TileType.Normal));
            matchableTiles.AddRange(GetTilesOfType(TileType.Season));
            if (matchableTiles.Count >= 2) {
                // GetPairedTile finds a partner by template for normal tiles and by type for
                // flowers and seasons. Any two flowers, or any two seasons, count as a pair.
                Tile tile = matchableTiles[Random.Range(0, matchableTiles.Count)];
                Tile tile2 = GetPairedTile(tile);
                MatchTwoTiles(tile, tile2);
            }
        }
    }

	public void PlayerRequestsHint()
    {
        // The first hinted tile becomes the selection, so the next click on its partner completes
        // the match.
        List<Tile> hintedTiles = HintATile();
        if (hintedTiles.Count > 0) {
            selectedTile = hintedTiles[0];
            HighlightTile(hintedTiles[0]);
            hintedTiles[1].transform.GetChild(0).GetChild(3).gameObject.SetActive(true);
            // Blinks the partner's highlight by tweening a value from 1 to 11 over 3 seconds. The
            // highlight shows when the floored value is even, so it toggles about every 0.3
            // seconds.
            LeanTween.value(hintedTiles[1].gameObject, (float val) => {
                bool set = Mathf.FloorToInt(val) % 2 == 0;
                // The tile may lose its visual child during the blink, because MatchTwoTiles
                // detaches it. So the child is checked before being used.
                if (hintedTiles[1].transform.childCount > 0) {
                    hintedTiles[1].transform.GetChild(0).GetChild(3).gameObject.SetActive(set);
                }
            }, 1f, 11f, 3f);

            PlaySound("Hint");
        }
	}

    public void ShuffleNormalTiles() {
        Shuffle();
    }

	public void ResetLevel()
	{
		SetupLevel (currentLevel);
	}

    public void NextLevel()
	{
		currentLevel++;
		// Wraps to the first level after the last.
		if (currentLevel == levels.Length) {
			currentLevel = 0;
		}
		SetupLevel (currentLevel);
	}

	private void SetupLevel(int levelInt)
	{
        StopHighlighting();

        foreach (Transform tile in tileBoard) {
            // Destroy only takes effect at the end of the frame, so colliders are disabled first
            // to keep raycasts from hitting tiles that are about to go.
            tile.GetComponent<Collider>().enabled = false;
            Destroy(tile.gameObject);
        }
            
		selectedTile = null;

		allTiles.Clear ();

		List<Tile> tileOptions = new List<Tile>();

        int setUpLevelInt = levelInt;
        // Level indices past the end wrap. For example, level 7 with 5 templates uses template 2.
        if (levelInt >= levels.Length)
            setUpLevelInt = levelInt % levels.Length;

        GameObject levelToUse = levels[setUpLevelInt];

        tileOptions.AddRange(levelToUse.GetComponentsInChildren<Tile>());

        int totalNumTiles = 0;
		// Only pairable types are counted; birds are excluded. An odd count aborts setup, and the
		// board stays empty because it was cleared above.
		foreach (Tile tile in tileOptions) {
			if (tile.tileType == TileType.Normal || tile.tileType == TileType.Season || tile.tileType == TileType.Flower || tile.tileType == TileType.Gold) {
				totalNumTiles++;
			}
		}
		if (totalNumTiles % 2 != 0) {
			Debug.LogError ("Odd number of tiles in starting template!");
			return;
		}

		// Working copies are drawn from without replacement and refilled when empty, so faces
		// repeat only after every prefab of that kind has been used.
		List<Tile> tilePrefabsCopy = new List<Tile> ();
		List<Tile> flowerTilePrefabsCopy = new List<Tile>();
		List<Tile> seasonTilePrefabsCopy = new List<Tile>();

		// Normal templates are assigned in twos. The first of each two draws a new prefab and
		// remembers it in lastColor, and the second reuses it. The same face therefore always
		// appears an even number of times.
		bool matchTile = true;

		Tile lastColor = null;

        while (tileOptions.Count > 0) {
			if (tilePrefabsCopy.Count == 0) {
				tilePrefabsCopy.AddRange (allTilePrefabs);
			}
			if (flowerTilePrefabsCopy.Count == 0) {
				flowerTilePrefabsCopy.AddRange (allFlowerPrefabs);
			}
			if (seasonTilePrefabsCopy.Count == 0) {
				seasonTilePrefabsCopy.AddRange (allSeasonPrefabs);
			}

			Tile oldTile = tileOptions [0];
			Tile tilePrefab = lastColor;
            if (oldTile.tileType == TileType.Normal) {
				if (!matchTile) {
					matchTile = true;
				} else {
					matchTile = false;
					tilePrefab = tilePrefabsCopy [Random.Range (0, tilePrefabsCopy.Count)];
					lastColor = tilePrefab;
					tilePrefabsCopy.RemoveAt (tilePrefabsCopy.IndexOf (tilePrefab));
				}
			} else {
				// Flowers and seasons match by type alone, so each one simply takes any unused
				// face.
				if (oldTile.tileType == TileType.Flower) {
					tilePrefab = flowerTilePrefabsCopy [Random.Range (0, flowerTilePrefabsCopy.Count)];
					flowerTilePrefabsCopy.RemoveAt (flowerTilePrefabsCopy.IndexOf (tilePrefab));
				} else if (oldTile.tileType == TileType.Season) {
					tilePrefab = seasonTilePrefabsCopy [Random.Range (0, seasonTilePrefabsCopy.Count)];
					seasonTilePrefabsCopy.RemoveAt (seasonTilePrefabsCopy.IndexOf (tilePrefab));
				} else if (oldTile.tileType == TileType.Bird) {
                    tilePrefab = birdPrefab;
                } else if (oldTile.tileType == TileType.Gold) {
                    tilePrefab = goldPrefab;
                }
			}
			tileOptions.RemoveAt (0);
			Tile newTile = Instantiate (tilePrefab, tileBoard);
			newTile.transform.localPosition = oldTile.transform.localPosition;
            newTile.templateTile = tilePrefab;


            // The tile is drawn by the canvas instead of its mesh. The canvas children are used by
            // index: 0 base, 1 face, 2 darkener, 3 highlight, 4 bird overlay.
            GameObject tileCanvas = Instantiate(TileCanvasPrefab, newTile.transform);
            newTile.GetComponent<MeshRenderer>().enabled = false;

            tileCanvas.transform.GetChild(0).GetComponent<Image>().sprite = MenuControl.Instance.mainMenu.tilesMenu.currentTileSet.baseTileSprite;
            tileCanvas.transform.GetChild(1).GetComponent<Image>().sprite = GetSpriteForTilePrefab(tilePrefab);
            tileCanvas.transform.GetChild(4).gameObject.SetActive(oldTile.tileType == TileType.Bird);

            // Birds show only their overlay, so the face image is hidden.
            if (oldTile.tileType == TileType.Bird) {
                tileCanvas.transform.GetChild(1).gameObject.SetActive(false);
            }

            allTiles.Add(newTile);

            // potentialPos drives all freedom checks and final placement. Templates without an
            // enabled collider get (0, 0, 100) instead of their own position.
            newTile.potentialPos = new Vector3i(newTile.transform.localPosition);

            if (oldTile.GetComponent<Collider>()) {
                if (!oldTile.GetComponent<Collider>().enabled) {
                    newTile.potentialPos = new Vector3i(Vector3.forward * 100f);
                }
            } else {
                newTile.potentialPos = new Vector3i(Vector3.forward * 100f);
            }
		}

        // Shuffle runs before the counters are reset. It also positions tiles, updates the
        // darkeners and frames the camera.
        Shuffle();
        currentMultiplier = 1;
        comboMatches = 0;
        multiplierDecay = 0;
        currentScore = 0;
        timerCountUp = 0;
        highestMultiplier = 1;
        // The Level component on the template sets the countdown length. The initial value is kept
        // separately as timerCountDownInitial.
        timerCountDown = levelToUse.GetComponent<Level>().timeLimit;
        timerCountDownInitial = timerCountDown;
        gameState = GameState.Playing;
        MenuControl.Instance.gameUI.ShowMenu();
        MenuControl.Instance.LogEvent("SetupLevel" + levelInt.ToString());
    }

    /// <summary>
    /// Returns the current tile set's sprite at the prefab's index in its own list. Gold and bird
    /// use single sprites, and an unknown prefab gives null.
    /// </summary>
    private Sprite GetSpriteForTilePrefab(Tile tile) {
        if (allTilePrefabs.Contains(tile))
            return MenuControl.Instance.mainMenu.tilesMenu.currentTileSet.normalTileSprites[allTilePrefabs.IndexOf(tile)];
        if (allFlowerPrefabs.Contains(tile))
            return MenuControl.Instance.mainMenu.tilesMenu.currentTileSet.flowerTileSprites[allFlowerPrefabs.IndexOf(tile)];
        if (allSeasonPrefabs.Contains(tile))
            return MenuControl.Instance.mainMenu.tilesMenu.currentTileSet.seasonTileSprites[allSeasonPrefabs.IndexOf(tile)];
        if (goldPrefab == tile)
            return MenuControl.Instance.mainMenu.tilesMenu.currentTileSet.goldSprite;
        if (birdPrefab == tile)
            return MenuControl.Instance.mainMenu.tilesMenu.currentTileSet.birdSprite;

        return null;
    }

    private void Shuffle() {
        List<Tile> shufflableTiles = new List<Tile>();
        // Normal tiles are always rearranged. Flowers and seasons are rearranged except when
        // currentLevel is 1, where they keep their places.
        foreach (Tile tile in allTiles) {
            if (tile.tileType == TileType.Normal) {
                shufflableTiles.Add(tile);
            } else if (currentLevel != 1) {
                if (tile.tileType == TileType.Flower || tile.tileType == TileType.Season) {
                    shufflableTiles.Add(tile);
                }
            }
        }

        // setup positioswap
        List<Vector3i> positionSwapList = new List<Vector3i>();
        foreach (Tile tile in shufflableTiles) {
            positionSwapList.Add(tile.potentialPos);
        }

        // Untouched copy of every shufflable slot. It is used to refill the free-slot list after a
        // failed attempt.
        List<Vector3i> allPositions = new List<Vector3i>();
        allPositions.AddRange(positionSwapList);

        List<Tile> pickedTiles = new List<Tile>();

        int numTries = 0;
        bool failOut = false;

        // Checkpoint: the tiles placed when the allowed depth last grew. A failed attempt rolls
        // back to these instead of starting over.
        List<Tile> lastGoodList = new List<Tile>();
        int lastGoodDepth = 0;
        int goodDepth = 0;

        int tilesRemovedSinceLastGoodDepth = 0;

        // Tiles are placed one pair at a time, from the z = 0 layer outward. Each tile must be
        // free among the tiles placed before it, so removing the pairs in reverse order of
        // placement works.
        while (pickedTiles.Count < shufflableTiles.Count) {
            // Sets how many of the best-ranked slots are open to a random pick. It is 12 at first,
            // falls by one per 1000 failures and never goes below 4. For example, 5000 failures
            // gives 7.
            int tilesToTakeOutOfDipAllowed = Mathf.Max(4, Mathf.RoundToInt(12 - (float)numTries / 1000));

            Tile pickedTile = null;
            // Draws until it finds an unplaced tile. This ends because fewer tiles have been
            // placed than there are shufflable tiles.
            while (pickedTile == null) {
                pickedTile = shufflableTiles[Random.Range(0, shufflableTiles.Count)];
                if (pickedTiles.Contains(pickedTile)) {
                    pickedTile = null;
                }
            }

            Tile matchedTile = null;

            // The partner is the first unplaced tile with the same template, or, for non-normal
            // tiles, the same type.
            foreach (Tile tile in shufflableTiles) {
                if (tile.templateTile == pickedTile.templateTile || (pickedTile.tileType != TileType.Normal && pickedTile.tileType == tile.tileType) ) {
                    if (tile != pickedTile && !pickedTiles.Contains(tile)) {
                        matchedTile = tile;
                        break;
                    }
                }
            }

            List<Vector3i> goodPositions = new List<Vector3i>();
            // Collects free slots with z above -0.5 per depth step, so depth 0 allows only z = 0.
            // When fewer than two slots qualify, the allowed depth grows by one, stopping at 25,
            // and the current placement becomes the checkpoint.
            while (goodPositions.Count < 2 && lastGoodDepth < 25) {
                foreach (Vector3i pos in positionSwapList) {
                    if (pos.z > lastGoodDepth * -0.5f - 0.1f && !goodPositions.Contains(pos)) {
                        goodPositions.Add(pos);
                    }
                }
                if (goodPositions.Count < 2) {
                    tilesRemovedSinceLastGoodDepth = lastGoodDepth;
                    lastGoodDepth++;
                    lastGoodList.Clear();
                    lastGoodList.AddRange(pickedTiles);
                }
            }

            // Ranks slots by |x| minus 100 times z. The z = 0 layer comes before the next layer at
            // -0.5, which adds 50, and within a layer the centre comes before the edges.
            goodPositions.Sort((p1, p2) => (Mathf.Abs(p1.x) - p1.z * 100f).CompareTo(Mathf.Abs(p2.x) - p2.z * 100f) );
            
            int randomIntToRemove = Random.Range(0, Mathf.Min(goodPositions.Count, tilesToTakeOutOfDipAllowed));
            pickedTile.potentialPos = goodPositions[randomIntToRemove];

            // A slot is taken from the free list as soon as it is chosen. A failed attempt
            // rebuilds the list from allPositions minus the checkpoint's slots.
            positionSwapList.Remove(pickedTile.potentialPos);

            goodPositions.RemoveAt(randomIntToRemove);
                

            // If the picked tile is not free among the tiles already placed, placement rolls back
            // to the checkpoint and counts a failure.
            if (!CanTileBeSelectedFromPotentialList(pickedTile, pickedTiles)) {

                pickedTiles.Clear ();
                positionSwapList.Clear();
                positionSwapList.AddRange(allPositions);

                // After goodLoopLimit failures on one checkpoint, the checkpoint is dropped, so
                // the next attempt restarts with no tiles placed.
                if (goodDepth > goodLoopLimit) {
                    tilesRemovedSinceLastGoodDepth = 0;
                    lastGoodList.Clear();
                    goodDepth = 0;
                } 
                
                if (lastGoodList.Count > 0) {
                    pickedTiles.AddRange(lastGoodList);
                }
                foreach (Tile tile in lastGoodList) {
                    positionSwapList.Remove(tile.potentialPos);
                }

                // The allowed depth returns to its value from before the last increase. That
                // increase is redone once too few slots qualify again.
                lastGoodDepth = tilesRemovedSinceLastGoodDepth;
                numTries++;
                goodDepth++;
                // Giving up here leaves failOut set, and the random fallback below takes over.
                if (numTries > maxSolutionTries) {
                    failOut = true;
                    break;
                }
            } else {
                pickedTiles.Add (pickedTile);

                // The partner's choice is capped one lower because the picked tile's slot has
                // already been removed from goodPositions.
                int randomIntForMatched = Random.Range(0, Mathf.Min(goodPositions.Count, tilesToTakeOutOfDipAllowed - 1));
                matchedTile.potentialPos = goodPositions[randomIntForMatched];

                positionSwapList.Remove(matchedTile.potentialPos);

                goodPositions.RemoveAt(randomIntForMatched);

                if (!CanTileBeSelectedFromPotentialList(matchedTile, pickedTiles)) {
                    pickedTiles.Clear();
                    positionSwapList.Clear();
                    positionSwapList.AddRange(allPositions);

                    if (goodDepth > goodLoopLimit) {
                        tilesRemovedSinceLastGoodDepth = 0;
                        lastGoodList.Clear();
                        goodDepth = 0;
                    }

                    if (lastGoodList.Count > 0) {
                        pickedTiles.AddRange(lastGoodList);
                    }
                    foreach (Tile tile in lastGoodList) {
                        positionSwapList.Remove(tile.potentialPos);
                    }
                    lastGoodDepth = tilesRemovedSinceLastGoodDepth;
                    numTries++;
                    goodDepth++;
                    if (numTries > maxSolutionTries) {
                        failOut = true;
                        break;
                    }
                } else {
                    pickedTiles.Add(matchedTile);

                    // The first tile is checked again now that its partner is placed, since the
                    // partner may sit on top of it or at its side.
                    if (!CanTileBeSelectedFromPotentialList(pickedTile, pickedTiles)) {
                        pickedTiles.Clear();
                        positionSwapList.Clear();
                        positionSwapList.AddRange(allPositions);

                        if (goodDepth > goodLoopLimit) {
                            tilesRemovedSinceLastGoodDepth = 0;
                            lastGoodList.Clear();
                            goodDepth = 0;
                        }

                        if (lastGoodList.Count > 0) {
                            pickedTiles.AddRange(lastGoodList);
                        }
                        foreach (Tile tile in lastGoodList) {
                            positionSwapList.Remove(tile.potentialPos);
                        }
                        lastGoodDepth = tilesRemovedSinceLastGoodDepth;
                        numTries++;
                        goodDepth++;
                        if (numTries > maxSolutionTries) {
                            failOut = true;
                            break;
                        }
                    }
                }
            }
        }
        

        // The fallback assigns random permutations of the slots, up to 101 times, and stops at the
        // first layout where HintATile finds a free pair.
        if (failOut) {
            Debug.Log("not solved");
            for (int failShuffle = 0; failShuffle <= 100; failShuffle++) {
                positionSwapList.Clear();
                positionSwapList.AddRange(allPositions);

                // Fisher–Yates shuffle: each index swaps with a random index from itself to the
                // end.
                for (int i = 0; i < positionSwapList.Count; i++) {
                    Vector3i temp = positionSwapList[i];
                    int randomIndex = Random.Range(i, positionSwapList.Count);
                    positionSwapList[i] = positionSwapList[randomIndex];
                    positionSwapList[randomIndex] = temp;
                }

                for (int i = 0; i < positionSwapList.Count; i++) {
                    shufflableTiles[i].transform.localPosition = positionSwapList[i].ToVector3();
                    shufflableTiles[i].potentialPos = positionSwapList[i];
                }

                if (HintATile().Count > 0) {
                    break;
                }
                // If even the last try leaves only two tiles without a free pair, they are matched
                // directly. Returning skips the sound, darkeners and drop animation.
                if (failShuffle == 100) {
                    Debug.Log("cant hint after 100 random tries");
                    if (allTiles.Count == 2) {
                        Remove3Pairs();
                        return;
                    }
                }
            }
        } else {
            Debug.Log(numTries + " tries");

            // Only placed tiles are moved here. AdjustCamera, called from SetDarkeners, then sets
            // every tile's world position from potentialPos.
            foreach (Tile tile in pickedTiles) {
                tile.transform.localPosition = tile.potentialPos.ToVector3();
            }
        }
        PlaySound("Shuffle");
        SetDarkeners();

        StopHighlighting();

        // Each tile is lifted 15 units and falls back after a random delay of 0.7 to 1.4 seconds.
        // It overshoots 1 unit below and then settles into place.
        foreach (Tile tile in allTiles) {
            Vector3 origPos = tile.transform.position;
            tile.transform.position = tile.transform.position + Vector3.up * 15;
            LeanTween.move(tile.gameObject, origPos + Vector3.down * 1f, 0.5f).setEaseOutSine().setDelay(Random.Range(0.7f, 1.4f)).setOnComplete(() => {
                LeanTween.move(tile.gameObject, origPos, 0.2f).setEaseInOutSine();
            });
        }

    }

    /// <summary>
    /// Which rule applies depends on tile2's type. Normal tiles need the same template prefab,
    /// while seasons, flowers and gold match any tile of their own type. Birds never match, and a
    /// tile never matches itself.
    /// </summary>
    private bool DoTilesMatch(Tile tile1, Tile tile2) {
        if (tile1 == tile2) {
			return false;
		}

		if (tile2.tileType == TileType.Normal) {
            if (tile2.templateTile == tile1.templateTile)
                return true;
        } else if (tile2.tileType == TileType.Season && tile1.tileType == TileType.Season) {
            return true;
        } else if (tile2.tileType == TileType.Flower && tile1.tileType == TileType.Flower) {
            return true;
        } else if (tile2.tileType == TileType.Gold && tile1.tileType == TileType.Gold) {
            return true;
        }

		return false;
	}

	/// <summary>
	/// A blocked tile shakes without changing the selection. A second click always clears the
	/// selection, whether it hits the same tile, a match or a mismatch.
	/// </summary>
	private void SelectTile(Tile tile)
	{
        if (!CanTileBeSelected (tile)) {
            PlaySound("WrongTile");
            // Cancelling the tween and resetting the rotation keeps repeated shakes from stacking
            // into a lasting tilt.
            LeanTween.cancel(tile.gameObject);
            tile.transform.rotation = Quaternion.Euler(-90f, 0f, 0f);
            LeanTween.rotateAround(tile.gameObject, Vector3.forward, 5f, 0.1f).setEaseInOutSine().setLoopPingPong(3);
            return;
        }

        if (!selectedTile) {
            selectedTile = tile;
            HighlightTile(selectedTile);
		} else {
            if (tile == selectedTile) {
                PlaySound("ButtonPressed");
            } else if (DoTilesMatch(selectedTile, tile)) {
				MatchTwoTiles (selectedTile, tile);
			} else {
                PlaySound("WrongTile");
                LeanTween.cancel(tile.gameObject);
                tile.transform.rotation = Quaternion.Euler(-90f, 0f, 0f);
                LeanTween.rotateAround(tile.gameObject, Vector3.forward, 5f, 0.1f).setEaseInOutSine().setLoopPingPong(3);
                LeanTween.cancel(selectedTile.gameObject);
                // The two tiles wobble in opposite directions to show the pair is wrong.
                selectedTile.transform.rotation = Quaternion.Euler(-90f, 0f, 0f);
                LeanTween.rotateAround(selectedTile.gameObject, Vector3.forward, -5f, 0.1f).setEaseInOutSine().setLoopPingPong(3);
            }

            selectedTile = null;
            StopHighlighting();
        }
	}

    /// <summary>
    /// Returns the first other tile that pairs with firstTile, or null. Gold and bird tiles find no
    /// partner here.
    /// </summary>
    private Tile GetPairedTile(Tile firstTile) {
        Tile tile2 = null;
        foreach (Tile tile in allTiles) {
            if (tile != firstTile) {
                if (firstTile.tileType == TileType.Normal && tile.templateTile == firstTile.templateTile ||
                    firstTile.tileType == TileType.Flower && tile.tileType == TileType.Flower ||
                    firstTile.tileType == TileType.Season && tile.tileType == TileType.Season) {
                    tile2 = tile;
                    break;
                }
            }
        }

        return tile2;
    }

    private List<Tile> GetTilesOfType(TileType tileType) {
        List<Tile> pickedTiles = new List<Tile>();
        foreach (Tile tile in allTiles) {
            if (tile.tileType == tileType) {
                pickedTiles.Add(tile);
            }
        }
        return pickedTiles;
    }


    /// <summary>
    /// Removes the tile from allTiles and destroys it. Its collider is disabled first, for the same
    /// reason as in SetupLevel.
    /// </summary>
    private void RemoveTile(Tile tile1) {
        allTiles.RemoveAt(allTiles.IndexOf(tile1));
        tile1.GetComponent<Collider>().enabled = false;
        Destroy(tile1.gameObject);
    }


	/// <summary>
	/// Scores the pair, plays a fly-together animation on their detached visuals, removes both
	/// tiles, and then checks for completion or a stuck board.
	/// </summary>
	private void MatchTwoTiles(Tile tile1, Tile tile2)
	{
		StopHighlighting ();

            Tile tempLeft = null;
            Tile tempRight = null;

            // Ordering by x keeps the two visuals from crossing while they fly to the centre.
            if (tile1.transform.position.x <= tile2.transform.position.x) {
                tempLeft = tile1;
                tempRight = tile2;
            } else {
                tempLeft = tile2;
                tempRight = tile1;
            }

            // Unparenting the visuals lets them live on after RemoveTile destroys the tiles. They
            // are destroyed 0.5 seconds later.
            GameObject tempObject1 = tempLeft.transform.GetChild(0).gameObject;
            tempObject1.transform.parent = null;

            GameObject tempObject2 = tempRight.transform.GetChild(0).gameObject;
            tempObject2.transform.parent = null;

            // The score is computed before the multiplier can rise from this match. For example, a
            // flower pair at x3 gives 40 × 3 = 120.
            int scoreToAdd = CalculateScoreForMatching(tile1);
            // The meeting point is centred on the camera's x and z, at the mean height of the two
            // visuals.
            Vector3 bestPos = new Vector3(gameCamera.transform.position.x, (tempObject1.transform.position.y + tempObject2.transform.position.y) / 2f, gameCamera.transform.position.z);
            LeanTween.move(tempObject1, bestPos + Vector3.forward + Vector3.left * 3f, 0.2f);
            LeanTween.move(tempObject2, bestPos + Vector3.forward + Vector3.right * 3f, 0.2f).setOnComplete(() => {
                PlaySound("MatchTiles");
            });
            // The visuals spread 3 units apart in 0.2 seconds. The delayed second tween then
            // brings them to 0.375 units apart, where the puff and score popup appear.
            LeanTween.move(tempObject1, bestPos + Vector3.forward + Vector3.left * 0.375f, 0.2f).setDelay(0.2f).setEaseInSine();
            LeanTween.move(tempObject2, bestPos + Vector3.forward + Vector3.right * 0.375f, 0.2f).setDelay(0.2f).setEaseInSine().setOnComplete(() => {
                PlaySound("TileConnect");
                puff.transform.position = bestPos + Vector3.forward;
                puff.Play();

                Canvas scoreCanvas = Instantiate(scoreBox, bestPos + Vector3.forward, Quaternion.identity);
                scoreCanvas.GetComponentInChildren<Text>().text = scoreToAdd.ToString();
                LeanTween.alphaCanvas(scoreCanvas.GetComponent<CanvasGroup>(), 0, 0.3f).setDelay(0.4f);
                LeanTween.moveLocalY(scoreCanvas.gameObject, scoreCanvas.transform.localPosition.y + 0.5f, 0.7f).setEaseOutSine().setOnComplete(() => {
                    Destroy(scoreCanvas.gameObject);
                });
            });
            
            Destroy(tempObject1, 0.5f);
            Destroy(tempObject2, 0.5f);
            currentScore += scoreToAdd;


            // Every third match raises the multiplier and shows an earned star.
            comboMatches++;
            if (comboMatches >= 3) {
                comboMatches = 0;
                RaiseMultiplier();
                LeanTween.delayedCall(0.4f, () => {
                    MenuControl.Instance.gameUI.ShowEarnedStar();
                });
            }

            // While decay is running, each match adds a third of the full decay time, capped at
            // the full time. At x2 that is 5 / 3 ≈ 1.67 seconds, up to 5.
            if (multiplierDecay > 0) {
                multiplierDecay = Mathf.Min(MaxMultiplierDecayTime(), multiplierDecay + MaxMultiplierDecayTime() / 3f);
            }
        

		RemoveTile (tile1);
		RemoveTile (tile2);

        // Removing tiles can free neighbours and birds, so darkeners, bird states and camera
        // framing are refreshed.
        SetDarkeners();

        if (allTiles.Count == 0) {
            Debug.Log("Game Completed");
            LeanTween.delayedCall(0.4f, () => {
                MenuControl.Instance.GameCompleted();
            });
            return;
        }

        // With no free pair left, the final two tiles are matched directly, which can happen when
        // one is stacked on the other. Any larger board offers the shuffle panel instead.
        if (HintATile().Count == 0) {
            if (allTiles.Count == 2) {
                Remove3Pairs();
            } else {
                LeanTween.delayedCall(0.7f, () => {
                    MenuControl.Instance.gameUI.ShowShufflePanel();
                });
            }
            
        }
	}

    /// <summary>
    /// Looks up the base points for the tile's type and multiplies them by currentMultiplier.
    /// </summary>
    private int CalculateScoreForMatching(Tile tile) {
        int scoreToGive = 0;
        if (tile.tileType == TileType.Normal) {
            scoreToGive += baseNormalTileScore;
        } else if (tile.tileType == TileType.Flower) {
            scoreToGive += baseFlowerTileScore;
        } else if (tile.tileType == TileType.Season) {
            scoreToGive += baseSeasonTileScore;
        } else if (tile.tileType == TileType.Gold) {
            scoreToGive += baseGoldTileScore;
        } else if (tile.tileType == TileType.Bird) {
            scoreToGive += baseBirdTileScore;
        }
        return scoreToGive * currentMultiplier;
    }

	private void HighlightTile(Tile tile)
	{
        tile.transform.GetChild(0).GetChild(3).gameObject.SetActive(true);

        // Random.Range with integers excludes the upper bound, so this picks SelectTile1,
        // SelectTile2 or SelectTile3.
        PlaySound("SelectTile" + Random.Range(1, 4).ToString());
    }

	private void StopHighlighting ()
	{
        foreach (Tile highlightedTile in allTiles) {
            highlightedTile.transform.GetChild(0).GetChild(3).gameObject.SetActive(false);
        }
	}

    /// <summary>
    /// Runs AdjustCamera and then releases every bird that has become free. The bird is removed
    /// from allTiles, while its visual plays the freed animation for 3 seconds.
    /// </summary>
    private void SetDarkeners()
    {
        AdjustCamera();
        bool freeingBird = false;
        // Iterates over a copy, because RemoveTile changes allTiles during the loop.
        foreach (Tile tile in allTiles.ToArray()) {
            if (tile.tileType == TileType.Bird) {
                if (IsBirdFree(tile)) {
                    PlaySound("Bird");

                    Transform tileOnlyRef = tile.transform.GetChild(0);

                    // The visual is detached so it keeps animating after RemoveTile destroys the
                    // tile.
                    tileOnlyRef.parent = null;

                    tileOnlyRef.GetChild(4).GetComponentInChildren<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "freed", false);

                    // Hides the base, face, darkener and highlight, so only the bird overlay stays
                    // visible.
                    tileOnlyRef.GetChild(0).gameObject.SetActive(false);
                    tileOnlyRef.GetChild(1).gameObject.SetActive(false);
                    tileOnlyRef.GetChild(2).gameObject.SetActive(false);
                    tileOnlyRef.GetChild(3).gameObject.SetActive(false);

                    Destroy(tileOnlyRef.gameObject, 3f);

                    RemoveTile(tile);

                    freeingBird = true;
                }
            }
        }

        // A freed bird can uncover another one, so the pass repeats until it frees none.
        if (freeingBird) {
            SetDarkeners();
        }
    }

    private bool IsBirdFree(Tile tile) {
        if (tile.tileType != TileType.Bird)
            return false;
        return CanTileBeSelectedFromPotentialList(tile, allTiles);
    }

    /// <summary>
    /// Freedom is judged only against the tiles in the given list. Shuffle uses this to test
    /// against tiles already placed. Lower z is higher in the stack.
    /// </summary>
    private bool CanTileBeSelectedFromPotentialList(Tile tile, List<Tile> tiles) {
        foreach (Tile otherTile in tiles) {
            if (tile != otherTile) {
                // The tile is blocked if a tile at least 0.1 lower in z overlaps it by less than
                // 0.675 in x and less than 0.9 in y.
                if (otherTile.potentialPos.z < tile.potentialPos.z - 0.1f &&
                    Mathf.Abs(tile.potentialPos.x - otherTile.potentialPos.x) < 0.75f * 0.9f &&
                    Mathf.Abs(tile.potentialPos.y - otherTile.potentialPos.y) < 0.9f) {
                    return false;
                }
            }
        }

        // Side neighbours count only if they are on the same layer, within 0.9 in y, and 0.675 to
        // 0.825 away in x, so only directly adjacent tiles count.
        bool leftFree = false;
        foreach (Tile otherTile in tiles) {
            if (tile != otherTile) {
                if (Mathf.Abs(tile.potentialPos.z - otherTile.potentialPos.z) < 0.1f &&
                    tile.potentialPos.x > otherTile.potentialPos.x &&
                    Mathf.Abs(tile.potentialPos.x - otherTile.potentialPos.x) > 0.75f * 0.9f &&
                    Mathf.Abs(tile.potentialPos.x - otherTile.potentialPos.x) < 0.75f * 1.1f &&
                    Mathf.Abs(tile.potentialPos.y - otherTile.potentialPos.y) < 0.9f) {
                    leftFree = true;
                    break;
                } 
            }
        }

        bool rightFree = false;
        foreach (Tile otherTile in tiles) {
            if (tile != otherTile) {
                if (Mathf.Abs(tile.potentialPos.z - otherTile.potentialPos.z) < 0.1f &&
                    otherTile.potentialPos.x > tile.potentialPos.x &&
                    Mathf.Abs(tile.potentialPos.x - otherTile.potentialPos.x) > 0.75f * 0.9f &&
                    Mathf.Abs(tile.potentialPos.x - otherTile.potentialPos.x) < 0.75f * 1.1f &&
                    Mathf.Abs(tile.potentialPos.y - otherTile.potentialPos.y) < 0.9f) {
                    rightFree = true;
                    break;
                }
            }
        }

        // The tile is free if either side is open. For example, neighbours at x = -0.75 and x =
        // 0.75 around x = 0 on the same layer block it, while one at x = 1.5 does not count.
        return !leftFree || !rightFree;
    }

    private bool CanTileBeSelected(Tile tile) {

        // Birds are never clickable; they leave only through SetDarkeners.
        if (tile.tileType == TileType.Bird) {
            return false;
        }

        return CanTileBeSelectedFromPotentialList(tile, allTiles);
    }

    /// <summary>
    /// Returns the first free matching pair found, or an empty list. Callers use an empty result to
    /// detect a stuck board.
    /// </summary>
    private List<Tile> HintATile() {
        List<Tile> hintTiles = new List<Tile>();
        List<Tile> freeTiles = new List<Tile>();

        foreach (Tile tile in allTiles) {
            if (CanTileBeSelected(tile)) {
                freeTiles.Add(tile);
            }
        }

        foreach (Tile freeTile in freeTiles) {
            foreach (Tile otherFreeTile in freeTiles) {
                if (DoTilesMatch(freeTile, otherFreeTile)) {
                    hintTiles.Add(freeTile);
                    hintTiles.Add(otherFreeTile);
                    return hintTiles;
                }
            }
        }

        return hintTiles;
    }

    public void PlaySoundDelayed(string soundString, float delayTime) {
        LeanTween.delayedCall(delayTime, () => {
            PlaySound(soundString);
        });
    }

    public void PlaySound(string soundString) {
        // Sounds are child objects of this controller, looked up by name. An unknown name, or
        // sounds being off, plays nothing.
        Transform soundRef = transform.Find(soundString);
        if (menuControl.mainMenu.settingsMenu.soundsOn && soundRef) {
            soundRef.GetComponent<AudioSource>().Play();
        }
    }

    public void LeaveGame() {
        // Zeroing the countdown keeps the out-of-time panel from firing after the player leaves.
        timerCountDown = 0f;
        gameState = GameState.Menu;
    }

    private void RaiseMultiplier() {
        comboMatches = 0;
        currentMultiplier++;
        // The new multiplier sets the decay time, so higher multipliers give shorter windows.
        multiplierDecay = MaxMultiplierDecayTime();
        PlaySound("Combo");

        if (currentMultiplier > highestMultiplier)
            highestMultiplier = currentMultiplier;
    }

    /// <summary>
    /// Steps the multiplier down one level and never below 1. The timer restarts only while it is
    /// above 1, so decay stops at 1.
    /// </summary>
    private void LowerMultiplier() {
        if (currentMultiplier > 1)
            currentMultiplier--;
        comboMatches = 0;

        if (currentMultiplier > 1)
            multiplierDecay = MaxMultiplierDecayTime();
    }

    /// <summary>
    /// 7 seconds minus the multiplier, with a floor of 3. For example, x2 gives 5 seconds and x4 or
    /// higher gives 3.
    /// </summary>
    public float MaxMultiplierDecayTime() {
        return Mathf.Max(3f, 7f - currentMultiplier); //decrease by one every increase
    }

    /// <summary>
    /// The default of -1 keeps the current track index. With music off, this only stops any playing
    /// track.
    /// </summary>
    public void PlayMusic(int musicInt = -1) {
        if (musicInt != -1)
            currentMusicClip = musicInt;
        if (MenuControl.Instance.mainMenu.settingsMenu.musicOn) {
            if (musicSource.isPlaying)
                musicSource.Stop();
            musicSource.clip = musicClips[currentMusicClip];
            if (MenuControl.Instance.mainMenu.settingsMenu.musicOn)
                musicSource.Play();
        } else if (musicSource.isPlaying) {
            musicSource.Stop();
        }
    }

    private void AdjustCamera() {
        // The bounds start at zero, so the framing always includes the origin.
        float minX = 0f;
        float maxX = 0f;
        float minY = 0f;
        float maxY = 0f;
        float minZ = 0f;

        foreach (Tile tile in allTiles) {

            // The darkener shows on birds and on any tile that cannot be selected.
            tile.transform.GetChild(0).GetChild(2).gameObject.SetActive(!CanTileBeSelected(tile) || tile.tileType == TileType.Bird);

            if (tile.potentialPos.x > maxX)
                maxX = tile.potentialPos.x;
            if (tile.potentialPos.x < minX)
                minX = tile.potentialPos.x;

            if (tile.potentialPos.y > maxY)
                maxY = tile.potentialPos.y;
            if (tile.potentialPos.y < minY)
                minY = tile.potentialPos.y;

            if (tile.potentialPos.z < minZ)
                minZ = tile.potentialPos.z;

            // Each 0.5 step of negative z lifts the tile 0.08 up and 0.07 right in world space. A
            // tile at z = -1 moves 0.16 up and 0.14 right, which gives the stacked look.
            tile.transform.position = tile.potentialPos.ToVector3() + Vector3.up * -(tile.potentialPos.z / 0.5f) * 0.08f + Vector3.right * -(tile.potentialPos.z / 0.5f) * 0.07f;
        }

        // The larger of the height-based and width-based sizes becomes the orthographic size. With
        // bounds 7 wide and 6 tall on a 1080 × 2340 screen: the y size is max(4.5, 5.25) = 5.25,
        // and the x size is max(10.5, 5.25) × 9 / 19.5 × 2340 / 1080 = 10.5.
        float yPossible = Mathf.Max((maxY - minY) * 5.25f / 7f, 5.25f);
        float xPossible = Mathf.Max((maxX - minX) * 5.25f / 3.5f, 5.25f) * 9f / 19.5f * Screen.height / Screen.width;
        if (yPossible > xPossible)
            xPossible = yPossible;

        // The running camera tween is cancelled first so that overlapping calls do not fight over
        // position. Position and size then ease in over 0.7 seconds.
        LeanTween.cancel(gameCamera.gameObject);
        LeanTween.moveLocal(gameCamera.gameObject, new Vector3((maxX + minX) / 2f, (maxY + minY) / 2f, gameCamera.transform.localPosition.z), 0.7f).setEaseInOutSine();
        LeanTween.value(gameCamera.gameObject, (float val) => {
            gameCamera.orthographicSize = val;
        }, gameCamera.orthographicSize, xPossible, 0.7f).setEaseInOutSine();
    }
}
