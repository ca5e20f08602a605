/*
 * Shows a cross-promotion banner at most once per app session and only on a limited number of
 * launches, counted in PlayerPrefs. Start always hides the holder, then reads and bumps the launch
 * counter; Show wires the install and close buttons and plays a staged pop-in animation.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GunnerBanner : MonoBehaviour
{
    [SerializeField] private GameObject Holder;
    [SerializeField] private GameObject Banner;
    [SerializeField] private Button InstallButton;
    [SerializeField] private Button CloseButton;

    /// <summary>
    /// Static, so it survives scene reloads and stops the banner and counter from running again in
    /// the same session.
    /// </summary>
    private static bool _isShowedInSession;

    private void Start()
    {
        Holder.SetActive(false);

        if (_isShowedInSession)
            return;

        // Counter trace: stored 0 shows nothing and becomes 1; 1, 2 and 3 show the banner and
        // become 2, 3 and 4; 4 or more, including the install value 999, shows nothing and stops
        // counting.
        var ganabana = PlayerPrefs.GetInt("ganabana");

        if (ganabana > 0 && ganabana < 4)
            Show();

        _isShowedInSession = true;

        if (ganabana >= 4)
            return;

        PlayerPrefs.SetInt("ganabana", ganabana + 1);
    }

    private void Show()
    {
        InstallButton.onClick.AddListener(() =>
        {
            // Writing 999 pushes the counter past the display range so the banner never appears
            // again.
            PlayerPrefs.SetInt("ganabana", 999);
            gameObject.SetActive(false);
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.examplestudio.TheGunner");
        });

        CloseButton.onClick.AddListener(() => { gameObject.SetActive(false); });

        Holder.SetActive(true);
        // All parts start at zero scale so the tweens below grow them in sequence.
        Holder.transform.localScale = Vector3.zero;

        Banner.transform.localScale = Vector3.zero;

        InstallButton.transform.localScale = Vector3.zero;

        CloseButton.transform.localScale = Vector3.zero;

        // Sequence: the holder grows over 0.3 s after a 1 s delay, then the banner over 0.5 s,
        // then the close and install buttons after 0.2 s and 0.3 s delays, each over 0.3 s.
        Holder.transform
            .DOScale(Vector3.one, 0.3f)
            .SetDelay(1)
            .SetEase(Ease.OutBack)
            .OnComplete(() =>
            {
                Banner.transform
                    .DOScale(Vector3.one, 0.5f)
                    .SetEase(Ease.OutBack)
                    .OnComplete(() =>
                    {
                        InstallButton.transform
                            .DOScale(Vector3.one, 0.3f)
                            .SetDelay(0.3f)
                            .SetEase(Ease.OutBack);

                        CloseButton.transform
                            .DOScale(Vector3.one, 0.3f)
                            .SetDelay(0.2f)
                            .SetEase(Ease.OutBack);
                    });
            });
    }
}
