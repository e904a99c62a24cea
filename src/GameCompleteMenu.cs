/*
 * Runs the end-of-game reward screen: CompleteGame adds up the coin and star bonuses, credits
 * them, and starts the particles, sounds, a counting tween and looping character animations. The
 * coin total counts up from the base score to the full prize after a delay, and only then can the
 * prize be collected. The rewarded video button lets the prize be paid a second time through the
 * gift menu, once per completion. HideMenu stops the audio and cancels the tweens tied to the menu
 * object, which ends the celebration loop.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameCompleteMenu : BasicMenu
{
    public Text totalCoinsText, totalStarsText;

    public Text timeBonusText;
    public Text streakBonusText;
    public Text tilesetBonusCoinsText;
    public Text tilesetBonusStarsText;
    public Text tilesetsUnlockedBonusCoinsText;

    public Text doubleCoinText;

    public int currentCoinPrize;

    public Button videoButton;
    public Button collectButton;

    public bool hasDoubledCoins;

    private void Update()
    {
        if (gameObject.activeInHierarchy)
        {
            // Polled every frame so the video button follows ad availability and stays off once
            // the coins have been doubled.
            videoButton.interactable = !hasDoubledCoins && AdsControl.Instance.isRewardedAdLoaded();
        }
    }

    public override void HideMenu()
    {
        base.HideMenu();
        GetComponent<AudioSource>().Stop();
        LeanTween.cancel(gameObject);
    }

    public void OKButtonPressed()
    {
        CloseMenu();
        MenuControl.Instance.CheckProgress();
        // An ad follows every fifth completed layout, such as the 5th or the 10th, but not when
        // none are completed.
        if (MenuControl.Instance.mainMenu.statsMenu.layoutsCompleted > 0 && MenuControl.Instance.mainMenu.statsMenu.layoutsCompleted % 5 == 0)
        {
            AdsControl.Instance.showAds();
        }
    }

    public void CompleteGame()
    {
        ShowMenu();
        hasDoubledCoins = false;
        var coins = GameControl.Instance.currentScore;
        var stars = GameControl.Instance.highestMultiplier;
        var counter = Mathf.RoundToInt(GameControl.Instance.timerCountDownInitial);
        if (counter == 0)
        {
            // A zero initial countdown is treated as 180 for the bonus.
            counter = 180;
        }
        // The bonus is the rounded time left and never negative: with 180 and a count-up of 45.4
        // the bonus is 180 - 45 = 135.
        var timerBonus = Mathf.Max(0, counter - Mathf.RoundToInt(GameControl.Instance.timerCountUp));
        coins += timerBonus;
        timeBonusText.text = timerBonus.ToString();
        var bonusCoins = MenuControl.Instance.currentStreak * 10;
        coins += bonusCoins;
        streakBonusText.text = bonusCoins.ToString();
        var tilesetBonusCoins = MenuControl.Instance.mainMenu.tilesMenu.GetHighestBonusCoinsTileSet();
        coins += tilesetBonusCoins;
        tilesetBonusCoinsText.text = tilesetBonusCoins.ToString();
        var tilesetBonusStars = MenuControl.Instance.mainMenu.tilesMenu.GetHighestBonusStarsTileSet();
        stars += tilesetBonusStars;
        tilesetBonusStarsText.text = tilesetBonusStars.ToString();
        // Each unlocked tileset adds 50 coins, so three give 150.
        var tilesetsUnlockedBonusCoin = MenuControl.Instance.mainMenu.tilesMenu.tileSetsUnlocked.Count * 50;
        coins += tilesetsUnlockedBonusCoin;
        tilesetsUnlockedBonusCoinsText.text = tilesetsUnlockedBonusCoin.ToString();
        // Both coin texts start at the base score and the tween below counts them up to the full
        // prize after a 3 second delay.
        totalCoinsText.text = GameControl.Instance.currentScore.ToString();
        doubleCoinText.text = GameControl.Instance.currentScore.ToString();
        totalStarsText.text = stars.ToString();
        // The full prize is credited at once, before the count-up shows it, and kept in
        // currentCoinPrize for doubling.
        MenuControl.Instance.AddCoins(coins);
        MenuControl.Instance.AddStars(stars);
        currentCoinPrize = coins;
        foreach (var ps in GetComponentsInChildren<ParticleSystem>())
        {
            ps.Play();
        }
        videoButton.interactable = false;
        collectButton.interactable = false;
        LeanTween.cancel(totalCoinsText.gameObject);
        LeanTween.value(totalCoinsText.gameObject, (val) =>
        {
            totalCoinsText.text = Mathf.RoundToInt(val).ToString();
            doubleCoinText.text = Mathf.RoundToInt(val).ToString();
        }, GameControl.Instance.currentScore, coins, 2.0f).setDelay(3.0f).setEaseOutSine().setOnComplete(() => 
        {
            GetComponent<AudioSource>().Stop();
            collectButton.interactable = true;
        });
        if (MenuControl.Instance.mainMenu.settingsMenu.soundsOn)
        {
            GetComponent<AudioSource>().PlayDelayed(3f);
        }
        GameControl.Instance.PlaySoundDelayed("Yay", 1.5f);

        foreach (var sg in GetComponentsInChildren<Spine.Unity.SkeletonGraphic>())
        {
            // Each character starts at a random moment so the animations fall out of step.
            LeanTween.delayedCall(gameObject, Random.Range(0.01f, 2.1f), () => { StartCelebration(sg); });
        }
    }

    /// <summary>
    /// Alternates celebrate and idle for random spans and then calls itself again. It stops only
    /// when HideMenu cancels the delayed calls tied to gameObject.
    /// </summary>
    private void StartCelebration(Spine.Unity.SkeletonGraphic sg)
    {
        sg.AnimationState.SetAnimation(0, "celebrate", true);
        LeanTween.delayedCall(gameObject, Random.Range(3.5f, 4.5f), () =>
        {
            sg.AnimationState.SetAnimation(0, "idle", true);
            LeanTween.delayedCall(gameObject, Random.Range(2.1f, 3.1f), () =>
            {
                StartCelebration(sg);
            });
        });
    }

    public void GiveDoubleCoins()
    {
        hasDoubledCoins = true;
        // Paying currentCoinPrize a second time is what doubles the prize; the flag keeps the
        // video button disabled afterwards.
        MenuControl.Instance.mainMenu.giftMenu.GiveReward(RewardType.Coins, currentCoinPrize);
        MenuControl.Instance.LogEvent("DoubleCoinsClaimed");
    }

    public void PressedDoubleCoinButton()
    {
        AdsControl.Instance.showRewardedAd();
        MenuControl.Instance.LogEvent("DoubleCoinsPressed");
    }
}
