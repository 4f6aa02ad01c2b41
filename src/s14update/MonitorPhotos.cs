/*
 * Shows the photo object assigned to a given player and hides it again. The last entry shown is
 * kept in currentPhoto so that HidePhoto can turn off just that one.
 */
using UnityEngine;

namespace s14update
{
    public class MonitorPhotos : MonoBehaviour
    {
        /// <summary>
        /// Inspector list that pairs each player with a photo object. Order does not matter because
        /// ShowPhoto scans the whole list.
        /// </summary>
        [SerializeField]
        private Photo[] photo;

        [System.Serializable]
        private struct Photo
        {
            public Players character;
            public GameObject photo;
        };


        private Photo currentPhoto;

        public void ShowPhoto(Players name)
        {
            // The loop does not stop at the first match, so every entry for the name is shown and
            // the last one becomes currentPhoto.
            for (int i = 0; i < photo.Length; i++)
            {
                if (photo[i].character == name)
                {
                    currentPhoto = photo[i];
                    currentPhoto.photo.SetActive(true);
                }
            }
        }

        public void HidePhoto()
        {
            currentPhoto.photo.SetActive(false);
        }

        public void HideAllPhoto()
        {
            for (int i = 0; i < photo.Length; i++)
            {
                photo[i].photo.SetActive(false);
            }
        }
    }
}
