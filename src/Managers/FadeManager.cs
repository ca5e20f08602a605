/*
 * Drives a full-screen fade overlay between scene loads by tweening the colour of every Image
 * under this object with DOTween. Init caches those images, makes them transparent and hides the
 * canvas. FadeIn shows the canvas and fades the images to opaque. FadeOut runs automatically after
 * any scene with build index 2 or higher loads; it fades the images back and hides the canvas.
 * Both methods use the static _this, so Init must run before either is called.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UniArmy;

namespace Managers
{
    public class FadeManager : Manager
    {
        [SerializeField]
        private Canvas Canvas;
        [SerializeField]
        private Image GunImage;
        [SerializeField]
        private Sprite[] GunSprites;

        private static Image[] _images;
        private static FadeManager _this;

        public static float startLoadTime;
        public static float endLoadTime;

        public override void Init()
        {
            base.Init();

            _this = this;
            // The true argument includes inactive children, so images that start disabled are
            // faded too.
            _images = GetComponentsInChildren<Image>(true);
            foreach (var image in _images)
                image.color = new Color(1, 1, 1, 0);

            _this.Canvas.gameObject.SetActive(false);

            SceneManager.sceneLoaded += (scene, mode) =>
            {
                if (scene.buildIndex >= 2) FadeOut(true, 0.2f);
            };

            OnInitComplete();
        }

        public static void FadeIn(System.Action callback = null, float time = 0.2f)
        {
            // startLoadTime and endLoadTime bracket the span from the start of a fade-in to the
            // end of the next fade-out.
            startLoadTime = Time.realtimeSinceStartup;

            _this.Canvas.gameObject.SetActive(true);

            _this.GunImage.sprite = _this.GunSprites.RandomArrayValue(0);

            foreach (var image in _images)
            {
                image.color = new Color(1, 1, 1, 0);
                image.DOColor(new Color(1, 1, 1, 1), time);
            }
                
            // The callback fires 0.1 s after the tween's length, so the overlay has reached full
            // opacity by then.
            DOVirtual.DelayedCall(time + 0.1f, () => { callback?.Invoke(); });
        }

        public static void FadeOut(bool useIcon = true, float time = 0.2f)
        {
            _this.Canvas.gameObject.SetActive(true);

            foreach (var image in _images)
            {
                if (useIcon)
                {
                    image.color = new Color(1, 1, 1, 1);
                    image.DOColor(new Color(1, 1, 1, 0), time);
                }
                else
                {
                    // Without the icon the images are tinted black, so the overlay fades out as a
                    // black screen rather than in the images' own colours.
                    image.color = new Color(0, 0, 0, 1);
                    image.DOColor(new Color(0, 0, 0, 0), time);
                }
            }

            DOVirtual.DelayedCall(time, () =>
            {
                _this.Canvas.gameObject.SetActive(false);

                endLoadTime = Time.realtimeSinceStartup;
            });
        }
    }
}
