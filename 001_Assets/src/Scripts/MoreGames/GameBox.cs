using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace FenleMex
{
    // One game of the more-games list: its picture, name and text; a click opens its store page.
    public class GameBox : MonoBehaviour, IPointerClickHandler
    {
        public RawImage gameImage;
        public Text gameName;
        public Text gameDescription;

        private MoreGamesDataDownloader.GameBoxData data;

        public void Initialize(MoreGamesDataDownloader.GameBoxData data)
        {
            this.data = data;
            gameName.text = data.name;
            gameDescription.text = data.description;
            if (data.texture != null)
                gameImage.texture = data.texture;
            data.textureReady += (Texture2D texture) => gameImage.texture = texture;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (data != null && !string.IsNullOrEmpty(data.link))
                Application.OpenURL(data.link);
        }
    }
}
