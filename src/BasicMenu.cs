/*
 * Base menu panel: showing it activates the panel, plays a sound, pulses it and logs an event;
 * closing it hides the panel and plays a button sound.
 */
using UnityEngine;

public class BasicMenu : MonoBehaviour
{
    public virtual void ShowMenu()
    {
        gameObject.SetActive(true);

        GameControl.Instance.PlaySound("MenuOpen");
        // Scales up to 1.1 and back once in about 0.3 s.
        LeanTween.scale(gameObject, Vector3.one * 1.1f, .15f).setEaseInOutBounce().setLoopPingPong(1);
        MenuControl.Instance.LogEvent("Show_Menu_" + gameObject.name);
    }

    public virtual void HideMenu()
    {
        gameObject.SetActive(false);
    }

    virtual public void CloseMenu()
    {
        HideMenu();
        GameControl.Instance.PlaySound("ButtonPressed");

    }
}
