/*
 * Shows help pages taken from text assets one at a time, with top, previous, next, end and close
 * buttons. It destroys its own GameObject shortly after close is pressed. The page index is
 * static, so a new help window opens on the page last viewed.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class HelpManager : MonoBehaviour
{
	public TextAsset[] itsHelpTexts;
	public GUIStyle itsHelpStyle;
	public GUIStyle itsPageLtStyle;
	public GUIStyle itsPageRtStyle;
	public GUIStyle itsTopBtnStyle;
	public GUIStyle itsPrevBtnStyle;
	public GUIStyle itsNextBtnStyle;
	public GUIStyle itsEndBtnStyle;
	public GUIStyle itsCloseBtnStyle;
	private string[] itsHelpStrings;
	private int itsHelpSize;
	private bool itsCloseRequest;
	private Matrix4x4 itsGuiMatrix;
	private static int itsHelpPage;
	
	static HelpManager()
	{
		itsHelpPage = 0;
	}
	
	public virtual void Awake()
	{
		int index = 0;
		itsHelpSize = itsHelpTexts.Length;
		itsHelpStrings = new string[itsHelpSize];
		for (index = 0; index < itsHelpSize; index++)
		{
			itsHelpStrings[index] = itsHelpTexts[index].text;
		}
		// Clamps a page remembered from an earlier instance in case this instance has fewer pages.
		itsHelpPage = Mathf.Min(itsHelpPage, itsHelpSize - 1);
		itsCloseRequest = false;
	}
	
	public virtual IEnumerator Start()
	{
		itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);
		while (!itsCloseRequest)
		{
			yield return null;
		}
		// For 0.1 seconds after close, the page text is still drawn without buttons, and then the
		// object is destroyed.
		yield return new WaitForSeconds(0.1f);
		UnityEngine.Object.Destroy(gameObject);
	}
	
	public virtual void OnGUI()
	{
		GUI.matrix = itsGuiMatrix;
		GUI.Label(new Rect(20, 20, 600, 400), itsHelpStrings[itsHelpPage], itsHelpStyle);
		GUI.Label(new Rect(50, 438, 100, 20), "page :", itsPageLtStyle);
		// The page is shown one-based, so index 2 of 5 reads 3 / 5.
		GUI.Label(new Rect(22, 438, 100, 20), (itsHelpPage + 1) + " / " + itsHelpSize, itsPageRtStyle);
		if (!itsCloseRequest)
		{
			if (GUI.Button(new Rect(304, 432, 32, 32), string.Empty, itsCloseBtnStyle))
			{
				itsCloseRequest = true;
			}
			// Top and previous appear only after the first page, and next and end only before the
			// last. This keeps the index within 0 to itsHelpSize − 1 through these buttons.
			if (0 < itsHelpPage)
			{
				if (GUI.Button(new Rect(176, 432, 32, 32), string.Empty, itsTopBtnStyle))
				{
					itsHelpPage = 0;
				}
				if (GUI.Button(new Rect(240, 432, 32, 32), string.Empty, itsPrevBtnStyle))
				{
					itsHelpPage = itsHelpPage - 1;
				}
			}
			if (itsHelpPage < itsHelpSize - 1)
			{
				if (GUI.Button(new Rect(368, 432, 32, 32), string.Empty, itsNextBtnStyle))
				{
					itsHelpPage = itsHelpPage + 1;
				}
				if (GUI.Button(new Rect(432, 432, 32, 32), string.Empty, itsEndBtnStyle))
				{
					itsHelpPage = itsHelpSize - 1;
				}
			}
		}
	}
	
	public virtual void ChangeGuiMatrix(Matrix4x4 theGuiMatrix)
	{
		itsGuiMatrix = theGuiMatrix;
	}
	
	public virtual void Main()
	{
	}
}
