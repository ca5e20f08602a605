/*
 * Decides the match winner when the timer ends. Winner compares the two score texts, then
 * celebrates the higher one with particles, fireworks and a floating "WINNER!" at pos1 or pos2.
 * Two seconds later ShowGameOverCanvas hides both game canvases and shows the game-over one.
 */
using UnityEngine;

public class Winner_Controller_K : MonoBehaviour
{
	public ParticleSystem playerOneParticleWin;
	public ParticleSystem playerTwoParticleWin;

	public AudioSource Fireworks;

    public GameObject Canvas;
    public GameObject Canvas_2;
    public GameObject GameOverCanvas;

    public Vector2 pos1;
    public Vector2 pos2;

    private static Winner_Controller_K instance;
    public static Winner_Controller_K Instance
    {
        get { return instance; }
        set { instance = value; }
    }

    public bool qqqq = false;

    void Start()
    {
        // Instance is set in Start, and FloatingTextController.GetCanvas is called here before any
        // floating text is shown.
        instance = this;
        FloatingTextController.GetCanvas();
    }

    public void Winner()
    {
        qqqq = true;
		// Both score texts must hold plain integers, since int.Parse reads them. A tie such as 7
		// against 7 matches neither branch, so no winner is celebrated.
		if (int.Parse(Score_Controller_K.instance.score_text_player_one.text) > int.Parse(Score_Controller_K.instance.score_text_player_two.text))
        {
            playerOneParticleWin.Play();
			Fireworks.Play();
            FloatingTextController.FloatingText("WINNER!", pos1);
        }
		else if (int.Parse(Score_Controller_K.instance.score_text_player_one.text) < int.Parse(Score_Controller_K.instance.score_text_player_two.text))
        {
            playerTwoParticleWin.Play();
            Fireworks.Play();
            FloatingTextController.FloatingText("WINNER!", pos2);
        }
        // Invoke finds the method by its string name, so renaming ShowGameOverCanvas means
        // changing this string too.
        Invoke("ShowGameOverCanvas", 2f);
	}
    void ShowGameOverCanvas()
    {
        Canvas.SetActive(false);
        Canvas_2.SetActive(false);
        GameOverCanvas.SetActive(true);
    }
}
