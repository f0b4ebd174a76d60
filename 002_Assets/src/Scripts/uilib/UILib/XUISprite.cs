using Client.UI.UICommon;
using UnityEngine;
using UnityEngine.UI;

namespace UILib
{
	// A sprite over the engine's Image.
	[RequireComponent(typeof(Image))]
	public class XUISprite : XUIObject, IXUISprite
	{
		public Image SpriteImage
		{
			get { return GetComponent<Image>(); }
		}

		public Color Color
		{
			get { return SpriteImage.color; }
			set { SpriteImage.color = value; }
		}

		public float Alpha
		{
			get { return Color.a; }
			set { Color c = Color; c.a = value; Color = c; }
		}

		public void SetSprite(Sprite sprite)
		{
			SpriteImage.sprite = sprite;
		}
	}
}
