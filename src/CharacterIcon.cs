/*
 * Fills one entry of the character grid. An unlocked character gets a transparent icon image, an
 * instantiated copy of the character under it and its name. A locked one gets the parent menu's
 * hidden sprite and "???". Pressing the button hides the enclosing CharactersMenu and opens the
 * detail menu for the stored character.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CharacterIcon : MonoBehaviour
{
    public Character character;
    public Image iconImage;
    public Text characterNameText;
    public Button button;

    public void RenderCharacter(Character character)
    {
        this.character = character;
        // Found through the hierarchy, so the icon must sit under a CharactersMenu for the locked
        // branch to reach hiddenIconSprite.
        var menu = GetComponentInParent<CharactersMenu>();
        if(MenuControl.Instance.mainMenu.towerMenu.GetUnlockedCharacters().Contains(character))
        {
            // A null sprite and zero alpha make the image itself invisible.
            iconImage.sprite = null;
            iconImage.color = new Color(0f, 0f, 0f, 0f);
            var obj = Instantiate(character, iconImage.transform);
            obj.transform.localPosition = Vector3.zero;
            obj.GetComponent<RectTransform>().anchoredPosition += Vector2.down * 60f;
            obj.gameObject.SetActive(true);
            obj.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "idle", true);
            obj.GetComponent<Spine.Unity.SkeletonGraphic>().Skeleton.flipX = false;
            obj.transform.localScale = Vector3.one * 0.3f;
            Destroy(obj);

            if (obj.GetComponentInChildren<Text>())
            {
                Destroy(obj.GetComponentInChildren<Text>().transform.parent.gameObject);
            }
            characterNameText.text = character.characterName;
        }
        else
        {
            iconImage.sprite = menu.hiddenIconSprite;
            characterNameText.text = "???";
        }
        // This is the same unlock check as above, so a locked entry's button cannot be clicked.
        button.interactable = MenuControl.Instance.mainMenu.towerMenu.GetUnlockedCharacters().Contains(character);
    }

    public void ButtonPressed()
    {
        // Hides the list first, then opens the detail menu with the character stored by
        // RenderCharacter.
        GetComponentInParent<CharactersMenu>().HideMenu();
        MenuControl.Instance.mainMenu.characterDetailMenu.ShowCharacter(character);
    }
}
