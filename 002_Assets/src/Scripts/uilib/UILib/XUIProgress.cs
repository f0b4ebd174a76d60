using Client.UI.UICommon;
using UnityEngine;
using UnityEngine.UI;

namespace UILib
{
	// A progress bar: a filled Image whose fill is the value (0..1).
	[RequireComponent(typeof(Image))]
	public class XUIProgress : XUIObject, IXUIProgress
	{
		public float Value
		{
			get { return GetComponent<Image>().fillAmount; }
			set
			{
				Image bar = GetComponent<Image>();
				bar.type = Image.Type.Filled;
				bar.fillAmount = Mathf.Clamp01(value);
			}
		}
	}
}
