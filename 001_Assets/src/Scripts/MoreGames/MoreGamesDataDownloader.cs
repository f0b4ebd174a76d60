using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

namespace FenleMex
{
    // Downloads the more-games list (JSON from the more-games service) and the pictures of its header and games.
    public class MoreGamesDataDownloader : MonoBehaviour
    {
        [Serializable]
        public class GameBoxData
        {
            public string name;
            public string description;
            public string link;
            public string imageLink;
            public string imageData;
            [NonSerialized] public Texture2D texture;
            [NonSerialized] public Action<Texture2D> textureReady = (Texture2D a) => { };
        }

        class MoreGamesData
        {
            public string headerText;
            public string headerImageLink;
            public string headerImageData;
            public List<GameBoxData> games;
        }

        public Action jsonReadSuccess = () => { };
        public string headerText;
        public string headerImageLink;
        public string headerImageData;
        public List<GameBoxData> gameBoxDataList = new List<GameBoxData>();

        public void DownloadJSONData()
        {
            StartCoroutine(DownloadJSON());
        }

        IEnumerator DownloadJSON()
        {
            WWW www = new WWW(MoreGamesSettings.dataUrl);
            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.Log("More games: list download failed: " + www.error);
                yield break;
            }

            MoreGamesData data = JsonMapper.ToObject<MoreGamesData>(www.text);
            headerText = data.headerText;
            headerImageLink = data.headerImageLink;
            headerImageData = data.headerImageData;
            gameBoxDataList = data.games ?? new List<GameBoxData>();
            jsonReadSuccess();
        }

        public void DownloadImageAsTexture(string url, Action<Texture2D> result)
        {
            StartCoroutine(DownloadImage(url, result));
        }

        IEnumerator DownloadImage(string url, Action<Texture2D> result)
        {
            if (string.IsNullOrEmpty(url))
            {
                result(null);
                yield break;
            }

            WWW www = new WWW(url);
            yield return www;

            Texture2D texture = new Texture2D(2, 2);
            result(string.IsNullOrEmpty(www.error) && texture.LoadImage(www.bytes) ? texture : null);
        }

        public Texture2D ConvertBase64ToTexture(string base64, RectTransform target)
        {
            byte[] bytes;
            try
            {
                bytes = Convert.FromBase64String(base64);
            }
            catch (FormatException)
            {
                return null;
            }

            Texture2D texture = new Texture2D(2, 2);
            return texture.LoadImage(bytes) ? texture : null;
        }

        // the pictures of the games one after another, from the first one given
        public void DowloadGameBoxTexture(int id)
        {
            if (id >= gameBoxDataList.Count)
                return;

            GameBoxData data = gameBoxDataList[id];
            Texture2D texture = string.IsNullOrEmpty(data.imageData) ? null : ConvertBase64ToTexture(data.imageData, null);
            if (texture != null)
            {
                GameBoxTextureReady(data, texture);
                DowloadGameBoxTexture(id + 1);
                return;
            }

            DownloadImageAsTexture(data.imageLink, (Texture2D downloaded) =>
            {
                if (downloaded != null)
                    GameBoxTextureReady(data, downloaded);
                DowloadGameBoxTexture(id + 1);
            });
        }

        void GameBoxTextureReady(GameBoxData data, Texture2D texture)
        {
            data.texture = texture;
            data.textureReady(texture);
        }
    }
}
