/*
 * Makes the attached Button load the main scene through the scene loader singleton when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ButtonMainMenu : MonoBehaviour
{
    private void Start()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            // The listener is added in Start, so clicks before Start do nothing.
            SELNONO_ScenesLoader.Instance.Load_Scene("[3]MainScene", true);
        });
    }
}
