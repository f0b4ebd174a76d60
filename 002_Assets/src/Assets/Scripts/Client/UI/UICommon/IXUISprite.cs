using UnityEngine;
using UnityEngine.UI;

namespace Client.UI.UICommon
{
	public interface IXUISprite : IXUIObject
	{
		Image SpriteImage { get; }

		Color Color { get; set; }

		float Alpha { get; set; }

		void SetSprite(Sprite sprite);
	}
}
