/*
 * Makes a clicked character show a speech bubble with a random line and play a random greeting
 * sound. The lines come from the character's own comments plus a shared pool from the tower menu,
 * and the pool depends on the character type.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class Character : MonoBehaviour, IPointerClickHandler
{
    public string characterName;
    public CharacterType characterType;
    public string characterDescription;

    public List<string> comments = new List<string>();

    public bool isFemale;

    public void OnPointerClick(PointerEventData eventData)
    {
        // Speaks only when there is exactly one child. The bubble is created under this transform
        // and raises the count, so clicks are ignored until it is destroyed 5 s later.
        if (transform.childCount == 1)
        {
            Speak();
        }
    }

    public void Speak()
    {
        List<string> talkings = new List<string>();

        talkings.AddRange(comments);

        // The pool is the character's own lines plus shared ones: general for Customer and Worker,
        // chef lines for every other type.
        if (characterType == CharacterType.Customer || characterType == CharacterType.Worker)
        {
            talkings.AddRange(MenuControl.Instance.mainMenu.towerMenu.randomTalking);
        }
        else
        {
            talkings.AddRange(MenuControl.Instance.mainMenu.towerMenu.randomTalkingChef);
        }

        // If every source is empty, no bubble or sound is produced.
        if (talkings.Count > 0)
        {
            GameObject bubble = Instantiate(MenuControl.Instance.mainMenu.towerMenu.speechBubblePrefab, transform);

            bubble.GetComponentInChildren<Text>().text = talkings[Random.Range(0, talkings.Count)];

            Destroy(bubble, 5f);

            if (isFemale)
            {
                // Random.Range on ints excludes the upper bound, so this picks FemaleGreeting0 to
                // 4, and the male branch picks Greeting0 to 8.
                GameControl.Instance.PlaySound("FemaleGreeting" + Random.Range(0, 5));
            }
            else
            {
                GameControl.Instance.PlaySound("Greeting" + Random.Range(0, 9));
            }

        }
    }
}
