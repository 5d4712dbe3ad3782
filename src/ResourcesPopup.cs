/*
 * Shows a coin and wood reward. PrepareFor writes both amounts and starts one coins-controller
 * animation per resource, indexes 1 and 2, each from its own center point. The popup canvas is
 * registered with the coins controller on reuse. Back unregisters it, closes the menu and resets
 * the coin pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ResourcesPopup : Popup
{
    public static ResourcesPopup instance;

    public Canvas canvas;
    public Text coins;
    public Text woods;

    public Transform coinsCenter;
    public Transform woodsCenter;

    private void Awake()
    {
        instance = this;
        canvas.worldCamera = Camera.main;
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
        UIController.UnRegisterCoinsController(canvas);
        UIController.instance.ClosedMenu();
        CoinPool.instance.RestartPool();
        this.gameObject.SetActive(false);
        active = false;
        base.Back();
    }

    public override void OnPopupReuse()
    {
        // Registered on every reuse and unregistered in Back, so the two calls stay paired for
        // each showing.
        UIController.RegisterCoinsController(canvas);
        base.OnPopupReuse();
    }

    public void PrepareFor(int coinsQty, int woodsQty)
    {
        coins.text = coinsQty.ToString();
        woods.text = woodsQty.ToString();
        UIController.instance.coinsController.StartAnim(1, coinsCenter.position, coinsQty, false, true);
        UIController.instance.coinsController.StartAnim(2, woodsCenter.position, woodsQty, false, true);
    }
}
