/*
 * Fits a UI layout to the current screen ratio by rescaling a set of target transforms and
 * resizing a background sprite, both driven by GameManager.Instance.currentResolution. A target
 * with a SetResolutionItem is first repositioned by it. If that item enables scaling, the target
 * takes the item's per-ratio scale; otherwise it takes this component's per-ratio scale, which
 * autoResize replaces with a fixed value from GetScaleValue. The background gets a fixed size per
 * ratio when no original size is set, or the original size with its height multiplied by a
 * per-ratio factor. On mobile the work runs at most once per component.
 */
using UnityEngine;
using System;

[AddComponentMenu("PW2/SetResolution")]
public class PwSetResolution : MonoBehaviour
{
	/// <summary>
	/// Transforms to rescale. SetResolution does nothing while this is null or empty, and each
	/// entry is renamed "Rescale_Parent" on every run.
	/// </summary>
	public Transform[] targetObject;

	public UISprite backGroundImage;

	/// <summary>
	/// Leaving either axis at 0 makes SetResolution use fixed background sizes with a 1280 width
	/// instead of the original size.
	/// </summary>
	public Vector2 backGroundImageOriginSize = Vector2.zero;

	/// <summary>
	/// Per-ratio scales for targets without an item that enables scaling. There is no 16:9 field
	/// because that ratio always resets scale to one. With autoResize on, SetResolution overwrites
	/// the matching field with GetScaleValue's result, and the field keeps that value afterwards.
	/// </summary>
	public Vector3 v3Scale_4v3 = Vector3.one;
	public Vector3 v3Scale_16v10 = Vector3.one;
	public Vector3 v3Scale_18v9 = Vector3.one;
	public Vector3 v3Scale_18_5v9 = Vector3.one;
	public Vector3 v3Scale_19_5v9 = Vector3.one;

	public bool autoResize = false;
	/// <summary>
	/// Added to both the background width and height in every branch.
	/// </summary>
	int correctionValue = 0;

	/// <summary>
	/// Set on the first mobile call to SetResolution so that later mobile calls return at once.
	/// </summary>
	bool isAlreadyResize = false;

	public Vector3 GetScaleValue(ResolutionType _type)
	{
		// 16:9 and any unlisted type get Vector3.one; every other listed type gets a uniform scale
		// from a fixed constant.
		Vector3 returnValue = Vector3.one;

		switch (_type)
		{
			case ResolutionType.resolution_16v9: break;
			case ResolutionType.resolution_16v10:
				float scale16v10 = 2.8444445f;
				returnValue = new Vector3(scale16v10, scale16v10, scale16v10);
				break;
			case ResolutionType.resolution_4v3:
				float scale4v3 = 2.3703704f;
				returnValue = new Vector3(scale4v3, scale4v3, scale4v3);
				break;
			case ResolutionType.resolution_18_5v9:
				float scale18_5v9 = 3.65432099f;
				returnValue = new Vector3(scale18_5v9, scale18_5v9, scale18_5v9);
				break;
			case ResolutionType.resolution_18v9:
				float scale18v9 = 3.5555556f;
				returnValue = new Vector3(scale18v9, scale18v9, scale18v9);
				break;
			case ResolutionType.resolution_19_5v9:
				float scale19_5v9 = 3.85185194f;
				returnValue = new Vector3(scale19_5v9, scale19_5v9, scale19_5v9);
				break;
		}

		return returnValue;
	}

	public void SetResolution(int onlyEditor = 0)
	{
		if (targetObject == null || targetObject.Length == 0)
			return;

		// On mobile only the first call does any work. The flag is set before the GameManager
		// check, so a first call made while GameManager.Instance is missing still uses up that
		// single run. Off mobile, every call reapplies.
		if (Application.isMobilePlatform)
		{
			if (isAlreadyResize)
				return;
			isAlreadyResize = true;
		}

		if (GameManager.Instance)
		{
			switch (GameManager.Instance.currentResolution)
			{
				// 16:9 resets every target to scale one whatever the item's enableScale says; the
				// item only moves its container.
				case ResolutionType.resolution_16v9:

					for (int i = 0; i < targetObject.Length; i++)
					{
						SetResolutionItem item = targetObject[i].GetComponent<SetResolutionItem>();
						if (item != null)
						{
							item.SetPosition(ResolutionType.resolution_16v9);
						}
						targetObject[i].localScale = Vector3.one;

						targetObject[i].name = "Rescale_Parent";
					}
					if (backGroundImage != null)
					{
						if ((backGroundImageOriginSize.x == 0 || backGroundImageOriginSize.y == 0))
						{
							backGroundImage.width = 1280 + correctionValue;
							backGroundImage.height = 720 + correctionValue;
						}
						else
						{
							// With an original size set, 16:9 keeps it unchanged. Convert.ToInt32
							// rounds each float axis to the nearest int, with halves going to
							// even.
							backGroundImage.width = Convert.ToInt32(backGroundImageOriginSize.x) + correctionValue;
							backGroundImage.height = Convert.ToInt32(backGroundImageOriginSize.y) + correctionValue;
						}
					}
					break;
				case ResolutionType.resolution_16v10:

					// This loop shape repeats for the ratios below. The item repositions first,
					// then its own scale is used if it enables scaling. Otherwise this component's
					// field is used, recomputed first when autoResize is on.
					for (int i = 0; i < targetObject.Length; i++)
					{
						SetResolutionItem item = targetObject[i].GetComponent<SetResolutionItem>();
						if (item != null)
						{
							item.SetPosition(ResolutionType.resolution_16v10);

							if (item.enableScale)
							{
								targetObject[i].localScale = item.v3Scale_16v10;
							}
							else
							{
								if (autoResize)
								{
									v3Scale_16v10 = GetScaleValue(ResolutionType.resolution_16v10);
								}

								targetObject[i].localScale = v3Scale_16v10;
							}
						}
						else
						{
							if (autoResize)
							{
								v3Scale_16v10 = GetScaleValue(ResolutionType.resolution_16v10);
							}

							targetObject[i].localScale = v3Scale_16v10;
						}

						targetObject[i].name = "Rescale_Parent";
					}
					if (backGroundImage != null)
					{
						if ((backGroundImageOriginSize.x == 0 || backGroundImageOriginSize.y == 0))
						{
							backGroundImage.width = 1280 + correctionValue;
							backGroundImage.height = 800 + correctionValue;
						}
						else
						{
							// The original width stays and the height is scaled by a per-ratio
							// factor: 0.9 here, 0.75 for 4:3, 1.125 for 18:9. An original 1280 by
							// 720 gives 1280 by 648, then correctionValue is added to both.
							int in_w = Convert.ToInt32(backGroundImageOriginSize.x);
							int in_h = Mathf.RoundToInt(Convert.ToInt32(backGroundImageOriginSize.y) * 0.9f);
							backGroundImage.width = in_w + correctionValue;
							backGroundImage.height = in_h + correctionValue;
						}
					}
					break;
				case ResolutionType.resolution_4v3:

					for (int i = 0; i < targetObject.Length; i++)
					{
						SetResolutionItem item = targetObject[i].GetComponent<SetResolutionItem>();
						if (item != null)
						{
							item.SetPosition(ResolutionType.resolution_4v3);

							if (item.enableScale)
							{
								targetObject[i].localScale = item.v3Scale_4v3;
							}
							else
							{
								if (autoResize)
								{
									v3Scale_4v3 = GetScaleValue(ResolutionType.resolution_4v3);
								}

								targetObject[i].localScale = v3Scale_4v3;
							}
						}
						else
						{

							if (autoResize)
							{
								v3Scale_4v3 = GetScaleValue(ResolutionType.resolution_4v3);
							}

							targetObject[i].localScale = v3Scale_4v3;
						}

						targetObject[i].name = "Rescale_Parent";
					}
					if (backGroundImage != null)
					{
						if ((backGroundImageOriginSize.x == 0 || backGroundImageOriginSize.y == 0))
						{
							// Without an original size, 4:3 uses 1280 by 960.
							backGroundImage.width = 1280 + correctionValue;
							backGroundImage.height = 960 + correctionValue;
						}
						else
						{
							int in_w = Convert.ToInt32(backGroundImageOriginSize.x);
							int in_h = Mathf.RoundToInt(Convert.ToInt32(backGroundImageOriginSize.y) * 0.75f);
							backGroundImage.width = in_w + correctionValue;
							backGroundImage.height = in_h + correctionValue;
						}
					}
					break;
				case ResolutionType.resolution_18_5v9:
					for (int i = 0; i < targetObject.Length; i++)
					{
						SetResolutionItem item = targetObject[i].GetComponent<SetResolutionItem>();
						if (item != null)
						{
							item.SetPosition(ResolutionType.resolution_18_5v9);

							if (item.enableScale)
							{
								targetObject[i].localScale = item.v3Scale_18_5v9;
							}
							else
							{
								if (autoResize)
								{
									v3Scale_18_5v9 = GetScaleValue(ResolutionType.resolution_18_5v9);
								}

								targetObject[i].localScale = v3Scale_18_5v9;
							}
						}
						else
						{
							if (autoResize)
							{
								v3Scale_18_5v9 = GetScaleValue(ResolutionType.resolution_18_5v9);
							}

							targetObject[i].localScale = v3Scale_18_5v9;
						}

						targetObject[i].name = "Rescale_Parent";
					}
					if (backGroundImage != null)
					{
						if ((backGroundImageOriginSize.x == 0 || backGroundImageOriginSize.y == 0))
						{
							backGroundImage.width = 1280 + correctionValue;
							backGroundImage.height = 622 + correctionValue;
						}
						else
						{
							int in_w = Convert.ToInt32(backGroundImageOriginSize.x);
							// RoundToInt rounds halves to even, so an original height of 720 gives
							// 720 × 1.15625 = 832.5, which becomes 832.
							int in_h = Mathf.RoundToInt(Convert.ToInt32(backGroundImageOriginSize.y) * 1.15625f);
							backGroundImage.width = in_w + correctionValue;
							backGroundImage.height = in_h + correctionValue;
						}
					}
					break;
				case ResolutionType.resolution_18v9:
					for (int i = 0; i < targetObject.Length; i++)
					{
						SetResolutionItem item = targetObject[i].GetComponent<SetResolutionItem>();
						if (item != null)
						{
							item.SetPosition(ResolutionType.resolution_18v9);

							if (item.enableScale)
							{
								targetObject[i].localScale = item.v3Scale_18v9;
							}
							else
							{
								if (autoResize)
								{
									v3Scale_18v9 = GetScaleValue(ResolutionType.resolution_18v9);
								}

								targetObject[i].localScale = v3Scale_18v9;
							}
						}
						else
						{
							if (autoResize)
							{
								v3Scale_18v9 = GetScaleValue(ResolutionType.resolution_18v9);
							}

							targetObject[i].localScale = v3Scale_18v9;
						}

						targetObject[i].name = "Rescale_Parent";
					}
					if (backGroundImage != null)
					{
						if ((backGroundImageOriginSize.x == 0 || backGroundImageOriginSize.y == 0))
						{
							backGroundImage.width = 1280 + correctionValue;
							backGroundImage.height = 640 + correctionValue;
						}
						else
						{
							int in_w = Convert.ToInt32(backGroundImageOriginSize.x);
							// An original height of 720 gives 720 × 1.125 = 810.
							int in_h = Mathf.RoundToInt(Convert.ToInt32(backGroundImageOriginSize.y) * 1.125f);
							backGroundImage.width = in_w + correctionValue;
							backGroundImage.height = in_h + correctionValue;
						}
					}
					break;
				case ResolutionType.resolution_19_5v9:
					for (int i = 0; i < targetObject.Length; i++)
					{
						SetResolutionItem item = targetObject[i].GetComponent<SetResolutionItem>();
						if (item != null)
						{
							item.SetPosition(ResolutionType.resolution_19_5v9);

							if (item.enableScale)
							{
								targetObject[i].localScale = item.v3Scale_19_5v9;
							}
							else
							{
								if (autoResize)
								{
									v3Scale_19_5v9 = GetScaleValue(ResolutionType.resolution_19_5v9);
								}

								targetObject[i].localScale = v3Scale_19_5v9;
							}
						}
						else
						{
							if (autoResize)
							{
								v3Scale_19_5v9 = GetScaleValue(ResolutionType.resolution_19_5v9);
							}

							targetObject[i].localScale = v3Scale_19_5v9;
						}

						targetObject[i].name = "Rescale_Parent";
					}
					if (backGroundImage != null)
					{
						if ((backGroundImageOriginSize.x == 0 || backGroundImageOriginSize.y == 0))
						{
							backGroundImage.width = 1280 + correctionValue;
							backGroundImage.height = 590 + correctionValue;
						}
						else
						{
							int in_w = Convert.ToInt32(backGroundImageOriginSize.x);
							// An original height of 720 gives 877.5, which rounds to the even 878.
							int in_h = Mathf.RoundToInt(Convert.ToInt32(backGroundImageOriginSize.y) * 1.21875f);
							backGroundImage.width = in_w + correctionValue;
							backGroundImage.height = in_h + correctionValue;
						}
					}
					break;
			}
		}
	}
}
