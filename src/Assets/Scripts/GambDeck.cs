/*
 * Exposes a settable callback that maps a client position to screen coordinates.
 */
using UnityEngine;

public class GambDeck : MonoBehaviour
{
	public delegate Vector2 GetAvatarScreenPositionDelegate(int clientPos);
	public GetAvatarScreenPositionDelegate GetAvatarScreenPos = null;
}
