/*
 * Abstract base for player control components, declaring hooks for reading input, moving the
 * player and setup.
 */
using UnityEngine;

public abstract class ControlScheme : MonoBehaviour
{
	public abstract bool ReadControls();

	public abstract void MovePlayer();

	public abstract void OnStart();

}
