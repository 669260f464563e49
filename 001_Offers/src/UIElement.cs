/*
 * Tags a game object with an id that offer actions match exactly.
 */
using Offers;
using UnityEngine;

public class UIElement : MonoBehaviour
{
	public string id;
}
