using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour
{
    [SerializeField] GameObject timeline; //Timeline de la intro
    private void Start()
    {
        // The cursor stays hidden in the menu.
        Cursor.visible = false;
    }
    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.Space)) //Pasar de timeline para inciar el juego rápidamente en caso de ser rellamado desde el nivel
        {
            // Switching the timeline off and on in the same frame runs its disable and enable
            // again.
            timeline.SetActive(false);
            timeline.SetActive(true);
        }
        if (Input.GetKeyDown(KeyCode.Return))
        {
            // Scene 1 is the level, and GameManager returns to scene 0.
            SceneManager.LoadScene(1); //Ir al nivel
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit(); //Salir del juego
        }
    }
}
