/*
 * Builds a column of seven try indicators by cloning a child named TryDisplay0 six times at
 * 0.5-unit steps downward, all hidden until StartGame. SetTryCount shifts one indicator's texture
 * to mark it, and StopGame hides all seven and resets their offsets.
 */
using UnityEngine;
using System;

[Serializable]
public class TryDisplayController : MonoBehaviour
{
	private Renderer[] itsDisplayRenderers;
	private UvOffset[] itsDisplayOffsets;
	
	public virtual void Start()
	{
		Transform parentTransform = null;
		Transform displayTransform = null;
		GameObject templateObject = null;
		Vector3 basePosition = default(Vector3);
		GameObject displayObject = null;
		int index = 0;
		itsDisplayRenderers = new Renderer[7];
		itsDisplayOffsets = new UvOffset[7];
		parentTransform = transform;
		displayTransform = parentTransform.Find("TryDisplay0");
		itsDisplayRenderers[0] = displayTransform.renderer;
		itsDisplayRenderers[0].enabled = false;
		itsDisplayOffsets[0] = displayTransform.GetComponent<UvOffset>();
		templateObject = displayTransform.gameObject;
		basePosition = displayTransform.position;
		for (index = 1; index < 7; index++)
		{
			// Clone k sits k × 0.5 below the template, so TryDisplay6 is 3 units lower. The clones
			// use identity rotation, not the template's.
			displayObject = ((GameObject)UnityEngine.Object.Instantiate(templateObject, basePosition - new Vector3(0, index * 0.5f, 0), Quaternion.identity));
			displayObject.name = "TryDisplay" + index.ToString("D1");
			displayTransform = displayObject.transform;
			displayTransform.parent = parentTransform;
			itsDisplayRenderers[index] = displayTransform.renderer;
			itsDisplayRenderers[index].enabled = false;
			itsDisplayOffsets[index] = displayTransform.GetComponent<UvOffset>();
		}
	}
	
	public virtual void StartGame()
	{
		int index = 0;
		for (index = 0; index < 7; index++)
		{
			itsDisplayRenderers[index].enabled = true;
		}
	}
	
	public virtual void StopGame()
	{
		int index = 0;
		for (index = 0; index < 7; index++)
		{
			itsDisplayRenderers[index].enabled = false;
			itsDisplayOffsets[index].OffsetUv(0, 0);
		}
	}
	
	public virtual void SetTryCount(int theValue)
	{
		// theValue must be 0 to 6, because it indexes one of the seven indicators rather than
		// counting them.
		itsDisplayOffsets[theValue].OffsetUv(0, -0.25f);
	}
	
	public virtual void Main()
	{
	}
}
