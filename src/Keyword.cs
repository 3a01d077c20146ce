/*
 * Shows one Data.Word as upper-case text on a recyclable object. Reset restores the brown text
 * color, hides the background and refits the click collider to the new text.
 * CheckedSolutionKeyword marks the word with a translucent background sized from the text bounds
 * and turns the text white.
 */
using UnityEngine;

public class Keyword : BMRecycler
{
	public tk2dTextMesh textValue;
	public tk2dSlicedSprite background;

	public string Text { get; set; }
	private string phrase;

	private BoxCollider keywordCollider;
	private tk2dUIItem item;

	private void Awake ()
	{
		keywordCollider = GetComponent<Collider> () as BoxCollider;	
		item = GetComponent<tk2dUIItem> ();	
	}

	public void Reset (Data.Word word)
	{
		Text = word.word;
		phrase = word.phrase;

		textValue.color = new Color (102f/ 255f, 55f/255f, 14f/255f, 1f);

		background.gameObject.SetActive (false);
		Changeletter ();
		// The collider is sized after Changeletter commits the text, because it reads the renderer
		// bounds of the new mesh.
		SetBoxColliderSize ();
	}

	private void Changeletter ()
	{
		textValue.text = Text.ToUpper ();
		textValue.Commit ();
	}

	/// <summary>
	/// Checkeds the solution keyword.
	/// </summary>
	public void CheckedSolutionKeyword()
	{
		Color color = PackageHelper.GetCurrentPackageColor();
		color.a = 0.2f;

		background.color = color;
		background.transform.localPosition = new Vector3(0f, 0f, background.transform.localPosition.z);

		float width = textValue.GetComponent<Renderer>().bounds.size.x + 40f;
		float height = textValue.GetComponent<Renderer>().bounds.size.y * 3f;

		// The width is doubled after the 40 is added. For example, text bounds of 100×20 give a
		// 280×60 background.
		background.dimensions = new Vector2(width * 2f, height);
		background.gameObject.SetActive(true);

		// Set font color
		textValue.color = Color.white;
	}

	/// <summary>
	/// Gets the phrase.
	/// </summary>
	/// <returns>The phrase.</returns>
	public string GetPhrase()
	{
		return phrase;
	}

	/// <summary>
	/// Sets the box collider size.
	/// </summary>
	public void SetBoxColliderSize ()
	{
		Vector3 size = textValue.GetComponent<Renderer>().bounds.size;
		keywordCollider.size = new Vector3 (size.x + 20, size.y + 20, 1);
		item.UpdateDefaultColliderSize ();
	}
}
