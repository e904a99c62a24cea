/*
 * Shows every tower-menu character as an icon, rebuilding all icons each time the menu opens. The
 * progress text puts the unlocked count in yellow over the total, for example "3 / 10".
 */
using UnityEngine;
using UnityEngine.UI;


public class CharactersMenu : BasicMenu
{
    public Transform charactersHolder;
    public CharacterIcon characterIconPrefab;
    public Sprite hiddenIconSprite;
    public Text progressText;

    public override void ShowMenu()
    {
        base.ShowMenu();

        progressText.text = "<color=\"yellow\">" + MenuControl.Instance.mainMenu.towerMenu.GetUnlockedCharacters().Count + "</color> / " + MenuControl.Instance.mainMenu.towerMenu.characters.Count;
        // Destroy takes effect at the end of the frame, so removing children while enumerating
        // them does not disturb the loop.
        foreach(Transform child in charactersHolder)
        {
            Destroy(child.gameObject);
        }
        foreach(var item in MenuControl.Instance.mainMenu.towerMenu.characters)
        {
            var obj = Instantiate(characterIconPrefab, charactersHolder);
            obj.RenderCharacter(item);
        }
    }
}
