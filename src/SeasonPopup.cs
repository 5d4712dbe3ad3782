/*
 * Announces the current month's season. PrepareForSeason sets the title and a localized date range
 * running from the 1st to the month's last day. It also shows two mannequin cats wearing the
 * month's two seasonal skins, with confetti and sounds. The cats come from SailorPool and are
 * handed back in Back, so each PrepareForSeason has to be followed by Back. The sorting order
 * saved in Awake is restored on every reuse, undoing ForceSortingOrder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SeasonPopup : Popup
{
    public static SeasonPopup instance;

    public Text titleText;

    public Transform catContainer1;
    public Transform catContainer2;

    public Canvas canvas;
    public Text seasonDateText;

    public ParticleSystem confeti;

    private Cat cat1;
    private Skin skin1;

    private Cat cat2;
    private Skin skin2;

    private int initialSorting;

    public override void OnPopupReuse()
    {
        ForceSortingOrder(initialSorting);
        base.OnPopupReuse();
    }

    public override void Suscribe()
    {
        //Add Popup to Back Stack.
        BackStackAndroid.stack.Add(this);

        base.Suscribe();
    }

    public override void Back()
    {
        MelvovexAudio.WEvent("button");
        UIController.instance.ClosedMenu();
        CoinPool.instance.RestartPool();

        SailorPool.ReturnSailor(cat1, skin1);
        SailorPool.ReturnSailor(cat2, skin2);
        cat1 = null;
        skin1 = null;
        cat2 = null;
        skin2 = null;

        this.gameObject.SetActive(false);
        active = false;
        base.Back();
    }

    public void ForceSortingOrder(int order)
    {
        canvas.sortingOrder = order;
    }

    private void Awake()
    {
        instance = this;
        canvas.worldCamera = Camera.main;
        initialSorting = canvas.sortingOrder;
    }

    public void PrepareForSeason()
    {
        titleText.text = Localization.GetText("season_popup", DateTime.Now.Month + 2);

        string day1 = string.Empty;
        string day2 = string.Empty;

        // In English, a 30-day month gives "1st" and "30th", and a 31-day month gives "31st".
        // Spanish gives "1" and "30". Any other language leaves both day strings empty.
        int daysInEndingMonth = DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month);

        if (Options.language.content == 0)
        {   //Eng
            if ((daysInEndingMonth % 10) == 1)
            {
                day2 = daysInEndingMonth + "st";
            } else
            {
                day2 = daysInEndingMonth + "th";
            }
            day1 = "1st";
        } else if (Options.language.content == 1)
        {   //Spanish
            day1 = "1";
            day2 += daysInEndingMonth;
        }

        // Placeholders {0} and {1} take the two days, and {2} takes the month name, looked up with
        // a zero-based month index.
        seasonDateText.text = Localization.GetText("season_popup", 2).Replace("{0}", day1).Replace("{1}", day2).Replace("{2}", 
            Localization.GetText("months", DateTime.Now.Month - 1));
        //1st of September until 30th of September





        skin1 = SailorPool.GetSkin(GameControl.instance.seasonalSkins[(DateTime.Now.Month - 1) * 2]);
        // Seasonal skins are stored two per month, so March (month 3) uses indexes 4 and 5.
        cat1 = SailorPool.GetManiqui();
        cat1.SetupSkin(skin1);
        cat1.transform.SetParent(catContainer1);
        // One above the canvas order draws the cats in front of the popup, using the order in
        // effect at this call.
        cat1.SetupOrder(canvas.sortingOrder + 1);
        cat1.SetupLayer(canvas.sortingLayerName);
        cat1.transform.localScale = Vector3.one;
        cat1.transform.localPosition = Vector3.zero;

        skin2 = SailorPool.GetSkin(GameControl.instance.seasonalSkins[((DateTime.Now.Month - 1) * 2) + 1]);
        cat2 = SailorPool.GetManiqui();
        cat2.SetupSkin(skin2);
        cat2.transform.SetParent(catContainer2);
        cat2.SetupOrder(canvas.sortingOrder + 1);
        cat2.SetupLayer(canvas.sortingLayerName);
        cat2.transform.localScale = Vector3.one;
        cat2.transform.localPosition = Vector3.zero;
        confeti.gameObject.SetActive(true);
        MelvovexAudio.WEvent("open_gacha");
        MelvovexAudio.WEvent("open_gacha_wee");
        MelvovexAudio.WEvent("open_gacha_new");
    }
    public void Close()
    {
        Back();
    }

    public void CloseOutside()
    {
        if (closeCooldown <= 0f)
        {
            Back();
        }
    }
}
