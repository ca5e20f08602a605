/*
 * Tracks the score for a run and drives the end-of-run screens. The score is kept as qar plus
 * qar_k, which start as a random negative number and its opposite. Only their sum is ever shown or
 * compared, and the best score is stored the same way. At the end of a run, a one-time continue
 * with a countdown is offered when the score is at least 10. Otherwise the game-over panel
 * appears, the best score and statistics are updated, and a rewarded video may be offered to
 * double coins. Rewarded videos run through Start_Admob with callbacks.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ScoreController : MonoBehaviour 
{
    public static ScoreController instance { get; private set; }

    [Header("Continue")]
    [SerializeField] private GameObject _continueCanvas;
    [SerializeField] private Button _noThanksButton;
    [SerializeField] private Text _timerTF;
    /// <summary>
    /// Decremented each second by CountDown and never reset, which fits the single continue allowed
    /// per run.
    /// </summary>
    [SerializeField] private int     _timerDuration = 5;
    private bool _isContinueUsed;
    private bool _isContinueWatched;
    /// <summary>
    /// Once set, any pending CountDown tick returns without doing anything.
    /// </summary>
    private bool _stopTimer;
    
    [Header("Game Over")]
    public GameObject GameOverCanvas;
    public Text score_text_in_game;
    public Text score_text_in_game_over_panel;
    public Text best_score_text;
	public Text headshots_count_text;
	public Text shot_down_apples_count_text;
	public Text released_arrows_count_text;
	public Text money_count_text;
	public Text accuracy_text;
    int qar = 0;
    public int qar_k = 0;
    public int b_qar = 0;
    public int b_qar_k = 0;
    float startTime = 0;
    public Leaderboard leader_board;
    //--------
    [Header("Share")]
    public GameObject share_button;
    public RectTransform share_right;
    public RectTransform new_high_score;
    //--------
    [Header("Money")]
    public RectTransform money;
    public RectTransform rewarted_button;
    public RectTransform Rewarted_button_20_coins;
    bool coins_less_20;
    public RectTransform Double_Money;
    public Text double_money_count_text;

    [Header("Total Money Count")]
    public RectTransform total_money_count;
    public Text total_money_count_text;

    public GameObject Panel_double_coins;
    public bool ok_is_pressed;

    //----------
    private void Awake()
    {
        instance = this;
    }

    void Start () {
        _continueCanvas.SetActive(false);

        GameOverCanvas.SetActive(false);
        // The int overload excludes the upper bound, so qar is between -100 and -11. For example,
        // qar -37 and qar_k 37 make a shown score of 0.
        qar = UnityEngine.Random.Range(-100, -10);
        qar_k = -qar;

		// When no split best exists, a plain best_score value is moved into b_qar with b_qar_k 0,
		// the plain key is deleted and the score is sent to the leaderboard. With no stored value
		// at all, both parts are saved as 0.
		if (!PlayerPrefs.HasKey ("b_qar")) {
			if (PlayerPrefs.HasKey ("best_score")) {
				b_qar = PlayerPrefs.GetInt ("best_score");
				PlayerPrefs.SetInt ("b_qar", b_qar);
				PlayerPrefs.SetInt ("b_qar_k", 0);
				PlayerPrefs.DeleteKey ("best_score");
				leader_board.IncludeScoreInLeaderboard (b_qar, b_qar_k);
			} else {
				PlayerPrefs.SetInt ("b_qar", 0);
				PlayerPrefs.SetInt ("b_qar_k", 0);
			}
		}
		b_qar = PlayerPrefs.GetInt ("b_qar");
		b_qar_k = PlayerPrefs.GetInt ("b_qar_k");
		best_score_text.text = "best: " + (b_qar + b_qar_k);
	}

	public void AddPoint(int count){
        qar += count;
		UpdateScoreCount ();
	}

	public void AddPoint(){
		qar++;
		UpdateScoreCount ();
	}

    private void UpdateScoreCount()
    {
        // Only the sum is displayed.
        score_text_in_game.text = "" + (qar + qar_k);
    }

    public void HideGameOverCanvas()
    {
        GameOverCanvas.SetActive(value: false);
        HideShareButton();
    }

    public void ShowGameOverCanvas()
    {
        Start_Admob.Instance.Hide_Small_Baner();

        // The first call with a score of 10 or more opens the continue offer. The next call, from
        // the timer running out or a refused video, falls through to the game-over branch because
        // the flag is now set.
        if (_isContinueUsed == false && qar + qar_k >= 10)
        {
            _isContinueUsed = true;
            _continueCanvas.SetActive(true);
            // Hidden at first; CountDown shows it once 3 or fewer seconds remain.
            _noThanksButton.gameObject.SetActive(false);
            CountDown();
        }
        else
        {
            // Stops any countdown still pending before the game-over panel appears.
            _stopTimer = true;
            _continueCanvas.SetActive(false);
            GameOverCanvas.SetActive(value: true);
            score_text_in_game_over_panel.text = "Score: " + (qar + qar_k);

			My_GoogleAnalytics.Instance.Send_Score (qar + qar_k);

			UpdateBestScore();

			ShowMiniStatistic ();

			ShowRewardedButton ();
		}
	}

	void UpdateBestScore()
	{
		// A score only replaces the best when it is strictly greater; a tie keeps the old best.
		if (qar + qar_k > b_qar + b_qar_k) {
			// Both parts are copied, so the stored sum equals the new score.
			b_qar = qar;
			b_qar_k = qar_k;
			PlayerPrefs.SetInt ("b_qar", b_qar);
			PlayerPrefs.SetInt ("b_qar_k", b_qar_k);
			best_score_text.text = "Best: " + (b_qar + b_qar_k);
			leader_board.IncludeScoreInLeaderboard (b_qar, b_qar_k);
			share_button.SetActive (false);
			// The share button and banner animate in after one second.
			Invoke ("ShowShareButton", 1f);
		}
	}

	void ShowMiniStatistic()
	{
		headshots_count_text.text = "x " + Player_statistics.headshots_count;
		shot_down_apples_count_text.text = "x " + Player_statistics.apples_count;
		released_arrows_count_text.text = "x " + Player_statistics.arrows_count;


		money_count_text.text = "" + GameInventoryPanel.coinsCollected;
		double_money_count_text.text = "" + GameInventoryPanel.coinsCollected;

		accuracy_text.text = " " + Player_statistics.GetAccuracy () + "%";

		// Receives the already updated best, so UpdateBestScore has to run before this method.
		Player_statistics.SetTotalValues (GameInventoryPanel.coinsCollected, b_qar + b_qar_k);

        // The doubled-money label stays hidden until a reward is granted.
        Double_Money.transform.localScale = Vector3.zero;
	}

	private void ShowShareButton()
	{
		share_right.DOAnchorPos (new Vector2 (-120f, -120f), 0.5f, false).SetEase (Ease.OutBounce);
		new_high_score.DOScale (1, 0.5f).SetEase (Ease.OutBounce);
	}

    private void HideShareButton()
    {
        share_right.anchoredPosition = new Vector2(200f, 0f);
        new_high_score.localScale = Vector3.zero;
    }

    private void ShowRewardedButton()
    {
        // The reward button appears only when a video is loaded and at least 20 coins were
        // collected.
        if (Start_Admob.Instance.RewardVideoIsLoaded() && GameInventoryPanel.coinsCollected >= 0 && GameInventoryPanel.coinsCollected >= 20)
        {
            //               Google Analytics  - Вывели кнопку Награды
            My_GoogleAnalytics.Instance.We_Showed_Button_Reward(true);

            // The money panel slides in first, and the reward button scales up when that tween
            // completes.
            money.DOAnchorPos(new Vector2(-12f, -40f), 0.5f, false).SetEase(Ease.OutBounce).OnComplete(delegate()
            {
                rewarted_button.DOScale(1, 0.5f).SetEase(Ease.OutBounce);
            });

            coins_less_20 = false;
        }
    }

    public void ShowVideoForContinue()
    {
        _stopTimer = true;
        // ContinueGame runs when the video finishes, with false if it failed.
        Start_Admob.ShowRewardedVideoWithCallback(this, ContinueGame);
    }

    public void ShowRewardVideo()
	{
        _stopTimer = true;
        Start_Admob.ShowRewardedVideoWithCallback(this, GiveRewardToPlayer);
	}
	
    private void ContinueGame(bool result = true)
    {
        if (result == false)
        {
           // A failed video triggers the No Thanks button's click handlers, the same path as
           // declining.
           _noThanksButton.onClick.Invoke();
            return;
        }

        _continueCanvas.SetActive(false);
        // Expects a ContinueButton component on the same GameObject.
        GetComponent<ContinueButton>().ContinueGame();
    }

	public void GiveRewardToPlayer (bool result = true)
	{
        if (result == false) return;

		Debug.LogWarning ("Reward");

		// Cleared so that GiveRewardToPlayer2 runs exactly once, from a direct call or the
		// 5-second Invoke, whichever comes first.
		ok_is_pressed = false;

		Double_Money.transform.localScale = Vector3.zero;

		GameInventoryPanel.instance.DoubleCoins ();
		
		Panel_double_coins.SetActive (true);

		rewarted_button.DOScale (0, 0.1f).SetEase (Ease.InBounce);

		Invoke ("GiveRewardToPlayer2", 5f);
	}

	public void GiveRewardToPlayer2 ()
	{
		
		Debug.LogWarning (ok_is_pressed);

		// Guards against the second of the two calls.
		if (ok_is_pressed == true)
			return;
		
		ok_is_pressed = true;

		// Cancels the timed call when the first call comes directly.
		CancelInvoke ("GiveRewardToPlayer2");


		Panel_double_coins.SetActive (false);

		Double_Money.transform.localScale = Vector3.one;

		Double_Money.DOAnchorPosY (-110, 0);
		Double_Money.DOAnchorPosY (-75, 1f).SetEase (Ease.InBack);

		money.DOAnchorPosY (-75f, 1f).SetEase (Ease.InBack);

		// Counts from half to the full coin count over one second, e.g. 15 to 30. coinsCollected/2
		// is integer division, so 31 gives 15.
		DOVirtual.Float (GameInventoryPanel.coinsCollected/2, GameInventoryPanel.coinsCollected, 1f, (value) => {
			value = Mathf.Round(value);
			money_count_text.text = "" + value;
			double_money_count_text.text = "" + value;
		});
	}

    /// <summary>
    /// Ticks once a second. With a duration of 5 it shows 5, 4, 3 (No Thanks appears), 2, 1 and
    /// then 0, at which point ShowGameOverCanvas takes the game-over branch because the continue is
    /// already used.
    /// </summary>
    void CountDown()
    {
        if (_stopTimer)
            return;

        _timerTF.text = _timerDuration.ToString();

        if (_timerDuration <= 0)
        {
            ShowGameOverCanvas();            
        }
        else
        {
            if(_timerDuration <= 3)
                _noThanksButton.gameObject.SetActive(true);
            _timerDuration--;
            this.Invoke(1f, CountDown);
        }

    }
}
