/*
 * Fills the attached Text once at start, using its authored content as a format string and the
 * best score as the first argument.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class BestScoreCounter : MonoBehaviour
{
    private void Start()
    {
        var text = GetComponent<Text>();
        // The authored text must hold a {0} placeholder, e.g. "Best: {0}" with a best score of 42
        // becomes "Best: 42"; without one the text is left unchanged.
        text.text = string.Format(text.text, Player_statistics.best_score);
    }
}
