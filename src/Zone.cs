/*
 * Plays the reward-reveal sequence at sea and arranges objects for share images. StartAnim runs a
 * seven-second timeline in Update: the boat sails in over the first five seconds, the reveal stone
 * slides in from 2.5 to 5.5 seconds, and the sea tiles scroll slower as the stone arrives. In the
 * last 2.5 seconds, while the UI is in the Animation state, a click runs BottleSlots.actionBottle
 * and queues a callback that restores the main view once popups end. StartMiniAnim is a
 * four-second sail-in ending in the tutorial, and Clean resets boat, sea, stone and chest.
 */
using UnityEngine;

public class Zone : MonoBehaviour {
	private float animTime = -1;
	const float maxAnimTime = 7;

	private float miniAnimTime = -1;
	const float maxMiniAnimTime = 4;

	public Transform revealStone;
	public Transform revealChestTr;
	public SpriteRenderer revealChest;
	private Transform prize;
	public AnimationCurve boatMove;
	public AnimationCurve stoneMove;
	public Transform[] sea;
	public WaterRipplesFX[] water;
	public bool waitingPick;

	public Transform shareBottleDiscover;
	public SpriteRenderer shareRelic;
	public BoatSlot shareCat;
	public DuneFX duneFX;
	public Transform[] shareObjects;
	public Transform[] shareObjectsPosition;
	public WaterHeightmapFX waterheight;
	public float sunkLevel = 0;

	public SpriteRenderer chest;
	public Sprite[] chestSprites;

	/// <summary>
	/// Kept from StartAnim for Update and the click callback: type 2 shows the relic chest, type 3
	/// also counts an OpenBell quest event, and the info value picks the chest sprite.
	/// </summary>
	private int lastRewardType = 0;
	private int lastRewardInfo = 0;

	private float rockIdle = 0;
	private float exclTime;

	const float boatInitial = 6;

	public void StartAnim(int _rewardType, int _extraInfo){
		lastRewardType = _rewardType;
		lastRewardInfo = _extraInfo;
		Clean();
		animTime = maxAnimTime;
		revealStone.transform.position = new Vector3(0, revealStone.transform.position.y, 0);
		UIController.chestPrize = true;
		if (GameControl.instance.boat.spAnim == null) {
			
			// Without a scripted boat animation the boat is shrunk to 0.8 and lowered 0.45 units;
			// Clean restores scale 1 at the origin.
			GameControl.instance.boat.transform.localScale = Vector3.one * 0.8f;
			GameControl.instance.boat.transform.position += Vector3.up*(-0.45f);

		}else{
			GameControl.instance.boat.spAnim.Init();
		}

		switch (_rewardType){
		case 2: //Relic
			revealChest.enabled = true;
			chest.sprite = chestSprites[_extraInfo];
			break;
		}
		Update();
	}

	public void StartMiniAnim(){
		Clean();
		miniAnimTime = maxMiniAnimTime;
		Update();
		UIController.uiState = UIState.AnimationStatic;
	}

	public void Clean(){
		CatExpressionsCentral.instance.sleeping.Clear();
		UIController.instance.boatConfetti.Stop();
		UIController.instance.boatConfetti.Clear();
		animTime = 0;
		if (GameControl.instance.boat != null) {
			GameControl.instance.boat.transform.localScale = Vector3.one;
			GameControl.instance.boat.transform.position = Vector3.zero;
		}
        // The two sea tiles are realigned edge to edge, tile 0 at x 0 and tile 1 one tile-width to
        // its left, keeping the gap they had.
        if (sea!=null && sea.Length >= 2) {
            float dist = Mathf.Abs(sea[0].position.x - sea[1].position.x);
            sea[0].position = new Vector3(0, sea[0].position.y, 0);
            sea[1].position = new Vector3(-dist, sea[0].position.y, 0);

        }
        if (revealStone != null) {
            revealStone.transform.position = new Vector3(-5.3f, revealStone.transform.position.y, 0);
        }
        if (revealChest != null) {
            revealChest.enabled = false;
        }
   
    }

    private float IdleExcited(Transform _t, float _idleTime) {

        float z = _t.localScale.z;

        _idleTime += Time.deltaTime * 3f;
        // Wrapping at 2π causes no jump, because 2π holds a whole number of periods of sin(5t).
        if (_idleTime > Mathf.PI * 2) {
            _idleTime %= (Mathf.PI * 2);
        }

        float lp = (Mathf.Sin(_idleTime * 5f) + 1) / 2f;

        // lp runs from 0 to 1, so width swings between 0.925 and 1.075 of z while height moves the
        // opposite way, a squash and stretch.
        _t.localScale = new Vector3(z * Mathf.Lerp(0.925f, 1.075f, lp), z * Mathf.Lerp(1.075f, 0.925f, lp), z);
        return _idleTime;

    }

	void Update () {

        if (revealChest != null && revealChest.enabled) {
            rockIdle = IdleExcited(revealChestTr, rockIdle);
        }
		if(animTime > 0){
			animTime -= Time.deltaTime;

			if (GameControl.instance.boat.spAnim == null) {
				Vector3 pos = GameControl.instance.boat.transform.position;
				// Boat progress is elapsed time over 5, reaching 1 five seconds in; e.g. animTime
				// 4.5 gives 0.5 before boatMove shapes it, moving x from 6 toward 1.
				pos.x = Mathf.LerpUnclamped (boatInitial, 1, boatMove.Evaluate((maxAnimTime - animTime) / 5));
				GameControl.instance.boat.transform.position = pos;
			}else{
				GameControl.instance.boat.spAnim.Prog((maxAnimTime - animTime) / 5f);
			}

			float prog = stoneMove.Evaluate((maxAnimTime - animTime - 2.5f) / 3);
			revealStone.transform.position = new Vector3(Mathf.LerpUnclamped(-5.3f, 0, prog), revealStone.transform.position.y, 0);
			float movement = 4 * Time.deltaTime * (1 - prog);
            if (sea!=null && sea.Length>=2) {
                float dist = Mathf.Abs(sea[0].position.x - sea[1].position.x);
                foreach (Transform t in sea) {
                    t.position += Vector3.right * movement;
                    // A tile that passes one tile-width right of the origin jumps back two widths,
                    // so the pair loops endlessly.
                    if (t.position.x >= dist) {
                        t.position -= (Vector3.right * dist * 2);
                    }
                }
            }
            if (water != null) {
                if (GameControl.instance.boat.spAnim == null) {
                    foreach (WaterRipplesFX wf in water) {
                        wf.vel = Mathf.Lerp(0.6f, 0.1f, prog);
                    }
                }
            }

            if (GameControl.instance.boat.spAnim == null) {
                ParallaxFX.globalSpeed = Mathf.Lerp(GameControl.instance.boat.animSpeed, 1, prog);
            }
            if (animTime <= 2.5f){
				if(UIController.uiState == UIState.Animation){
					if(!waitingPick){
						exclTime = 0.400f;
					}
					waitingPick = true;
				}
			}
		} 
		if(miniAnimTime > 0){
			miniAnimTime -= Time.deltaTime;
			Vector3 pos = GameControl.instance.boat.transform.position;
			pos.x = Mathf.LerpUnclamped(boatInitial, 0, boatMove.Evaluate((maxMiniAnimTime - miniAnimTime) / maxMiniAnimTime));
			GameControl.instance.boat.transform.position = pos;

			if(miniAnimTime <= 0){
				NewTutorial.instance.PrepareFor(13);
				UIController.instance.EnterMain();
			}
		}

		if(waitingPick && Input.GetMouseButtonDown(0)){
			waitingPick = false;
			UIController.uiState = UIState.PostAnimation;
			// actionBottle is invoked directly and then cleared, so it has to be set again before
			// each pick.
			BottleSlots.actionBottle();
			BottleSlots.actionBottle = null;
			// The callback is added rather than assigned, so it runs alongside others once the
			// popups end, then resets the scene for the current zone.
			UIController.endedPopupsCallback += () => {
				MelvovexAudio.WEvent("map_animation_end");
                UIController.chestPrize = false;
                if (lastRewardType == 3) {
                    DailySystem.QuestEvent(QuestType.OpenBell, 1);
                }
				CatExpressionsCentral.instance.exclam.Clear();
				UIController.instance.EnterMain();
                Clean();
				GameControl.instance.RefreshZone(GeneralStats.currentZone.content);
				GameControl.instance.fishing.GrabRod();
			};
		}

        if (chestSprites.Length > 3) {
            // Sprites from 0 serve while prizes remain and from 3 once none do; e.g. info 1 gives
            // sprite 1, then sprite 4 after the last prize.
            revealChest.sprite = chestSprites[(BottleSlots.prizesLeft > 0 ? 0 : 3) + lastRewardInfo];
        }

        if (waitingPick || UIController.chestPrize) {
		    // The counter shows only with two or more prizes left, placed over the relic chest;
		    // the early return keeps the lines below from hiding it.
		    if(BottleSlots.prizesLeft > 1){
                if (UIController.instance.chestCountText.text != BottleSlots.prizesLeft.ToString()) {
                    UIController.instance.chestCountText.text = BottleSlots.prizesLeft.ToString();
                }
				Vector3 pos = Vector3.zero;
				switch (lastRewardType) {
				    case 2: //Relic 
					    pos = revealChestTr.transform.position + new Vector3(0.5f, 1.05f, 0);
					    break;
				    default:
					    break;
				}
				UIController.instance.chestCount.position = pos;
				return;
			}
		}
		// Otherwise the counter is parked at -15, moved only once since its x then stays below
		// -10.
		if (UIController.instance.chestCount.position.x > -10f) {
			UIController.instance.chestCount.position = 
				Vector3.one * -15;
		}
	}

	private void PrepareShare() {
		revealStone.transform.position = shareBottleDiscover.position;
		revealStone.transform.localScale = shareBottleDiscover.localScale;

		for (int i = 0; i < shareObjects.Length; i++) {
			shareObjects[i].position = shareObjectsPosition[i].position;
			shareObjects[i].localScale = shareObjectsPosition[i].localScale;
		}
	}

	public void PrepareShareRelic(RelicMeta relic) {
		PrepareShare();

		shareRelic.sprite = relic.sprite;
		shareRelic.enabled = true;
	}

	public void PrepareShareCat(CatMeta cat) {
		PrepareShare();

		Cat targetCat = SailorPool.GetCat(cat);
		targetCat.freezeAnims = true;
		shareCat.SetupCat(targetCat);
	}

	public void PrepareShareSkin(CatMeta catMeta, SkinMeta skinMeta) {
		PrepareShare();

		Cat targetCat = SailorPool.GetCat(catMeta);
		targetCat.freezeAnims = true;
		shareCat.SetupCat(targetCat);

		Skin sk = SailorPool.GetSkin(skinMeta);

		targetCat.SetupSkin(sk, null);
		targetCat.SetupLayer("GUI");
	}

	public void CleanShare() {
		if (shareCat != null && shareCat.cat != null) {
			SailorPool.ReturnCat(shareCat.cat);
			shareCat.cat = null;
		}
	}
}
