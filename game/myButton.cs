using UnityEngine;

/// <summary>
/// A menu button set up in the inspector: its texture drawn at the position the menu gives it.
/// Its size comes from its texture.
/// </summary>
[System.Serializable]
public class myButton
{
	public Texture2D texture;

	private Rect position;

	public void SetPosition(Vector2 pos)
	{
		position = new Rect(pos.x, pos.y, texture.width, texture.height);
	}

	public void ButtonOnGui()
	{
		GUI.DrawTexture(position, texture);
	}

	/// <summary>True when pressed with the cursor (GUI space, y down) inside the button.</summary>
	public bool ButtonUpdate(Vector2 cursor, bool pressed)
	{
		return pressed && position.Contains(cursor);
	}

	public Rect GetButtonPosition()
	{
		return position;
	}
}
