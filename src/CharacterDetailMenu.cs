/*
 * Shows one unlocked character's name and description with a strip of all unlocked characters,
 * then slides the strip so the chosen one is centred. ShowCharacter rebuilds the strip from the
 * tower menu's unlocked list each time it is called, and PositionScroll runs two frames later to
 * scroll it. PreviousCharacter and NextCharacter step through that same list by index and call
 * ShowCharacter again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class CharacterDetailMenu : BasicMenu
{
    public Character character;
    public Text progressText;
    public Transform holder;
    public GameObject characterContainerPrefab;
    public Text characterName;
    public Text characterDescription;

    public void ShowCharacter(Character character)
    {
        ShowMenu();

        this.character = character;

        // Shows unlocked over total, such as 3 of 8 giving a blue "3" then " / 8".
        progressText.text = "<color=\"blue\">" + MenuControl.Instance.mainMenu.towerMenu.GetUnlockedCharacters().Count + "</color> / " + MenuControl.Instance.mainMenu.towerMenu.characters.Count;

        // Unity's Destroy is deferred, so these old entries stay under holder until the frame
        // ends.
        foreach(Transform child in holder)
        {
            Destroy(child.gameObject);
        }

        foreach(Character c in MenuControl.Instance.mainMenu.towerMenu.GetUnlockedCharacters())
        {
            GameObject g = Instantiate(characterContainerPrefab, holder);
            Image image = g.GetComponentInChildren<Image>();
            image.color = new Color(0f, 0f, 0f, 0f);

            // The character is copied under the transparent image and moved 200 units down inside
            // it.
            Character characterPref = Instantiate(c, image.transform);
            characterPref.transform.localPosition = Vector3.zero;
            characterPref.GetComponent<RectTransform>().anchoredPosition += Vector2.down * 200f;
            characterPref.gameObject.SetActive(true);
            characterPref.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "idle", true);
            characterPref.GetComponent<SkeletonGraphic>().Skeleton.flipX = false;
            characterPref.transform.localScale = Vector3.one;
            // This removes only the Character component from the copy, so the animated Spine
            // graphic stays visible.
            Destroy(characterPref);

            if(g.GetComponentInChildren<Text>())
            {
                Destroy(g.GetComponentInChildren<Text>().transform.parent.gameObject);
            }
        }

        characterName.text = character.characterName;
        characterDescription.text = "\"" + character.characterDescription + "\"";

        StartCoroutine(PositionScroll());
    }

    IEnumerator PositionScroll()
    {
        // Waiting two frames lets the destroyed entries leave holder and the layout place the new
        // ones, so GetChild and anchoredPosition read the rebuilt strip.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        int index = MenuControl.Instance.mainMenu.towerMenu.GetUnlockedCharacters().IndexOf(character);
        float xPos = holder.GetChild(index).GetComponent<RectTransform>().anchoredPosition.x;
        Vector3 fromVec3 = holder.transform.localPosition;
        // Setting anchoredPosition only to read back the matching localPosition, then restoring
        // it, gives the tween a target in local space.
        holder.GetComponent<RectTransform>().anchoredPosition = new Vector2(-xPos, 0f);
        Vector3 toVec3 = holder.transform.localPosition;
        holder.transform.localPosition = fromVec3;
        LeanTween.moveLocal(holder.gameObject, toVec3, 0.3f).setEaseInOutSine();
    }

    public void PreviousCharacter()
    {
        int index = MenuControl.Instance.mainMenu.towerMenu.GetUnlockedCharacters().IndexOf(character);
        index--;
        // There is no wrap-around, so at the first character nothing happens and no sound plays.
        if(index < 0)
        {
            return;
        }

        ShowCharacter(MenuControl.Instance.mainMenu.towerMenu.GetUnlockedCharacters()[index]);

        GameControl.Instance.PlaySound("ButtonPressed");
    }

    public void NextCharacter()
    {
        int index = MenuControl.Instance.mainMenu.towerMenu.GetUnlockedCharacters().IndexOf(character);
        index++;
        if(index >= MenuControl.Instance.mainMenu.towerMenu.GetUnlockedCharacters().Count)
        {
            return;
        }

        ShowCharacter(MenuControl.Instance.mainMenu.towerMenu.GetUnlockedCharacters()[index]);

        GameControl.Instance.PlaySound("ButtonPressed");
    }
}
