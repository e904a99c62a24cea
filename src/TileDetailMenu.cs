/*
 * An empty subclass whose behaviour comes wholly from BasicMenu.
 */
using UnityEngine;

public class TileDetailMenu : BasicMenu
{
}
