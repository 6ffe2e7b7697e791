using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene singleton for death, respawn, pause and the two endings.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance { get; set; } //Instancia del game manager
    [SerializeField] private GameObject player; //El jugador
    [SerializeField] private GameObject rope; //La cuerda del corazón
    [SerializeField] private GameObject heart; //El corazón
    private bool playerIsDead; //Indica si el jugador ha muerto o no
    private bool isPause; //Indica si el menú de pausa está activo
    [SerializeField] private GameObject pauseScreen; //Parte del canvas del menú de pausa
    [SerializeField] private GameObject ropeLengthText; //Texto de la longitud de la cuerda
    [SerializeField] private GameObject pauseImage; //Parte del canvas del menú de pausa
    [SerializeField] private GameObject pauseText; //Parte del canvas del menú de pausa
    [SerializeField] private GameObject respawnText; //Parte del canvas que indica al jugador que puede reaparecer pulsando 'R'
    [SerializeField] private GameObject goodEnding; //Parte del canvas del final bueno
    [SerializeField] private GameObject badEnding; //Parte del canvas del final malo
    [SerializeField] private GameObject endSong; //Canción que se reproduce al llegar al final del juego
    
    public bool enemyKill; //Se actualiza a true si el usuario ha matado al enemigo y se comprueba al llegar al final.

    /// <summary>
    /// Instance is whichever GameManager woke last.
    /// </summary>
    public void Awake() { Instance = this; } //Se realiza la instancia

    private void Update() //Par ainteractuar con los menús y con las posibilidad de reaparecer
    {
        // R respawns after death. While alive, R kills the player, so a second R respawns.
        if(Input.GetKeyDown(KeyCode.R) && playerIsDead==true)
            RestartGame();
        else if(Input.GetKeyDown(KeyCode.R) && playerIsDead == false)
            PlayerDeath();


        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if(!isPause)//Al pulsar 'ESC' se pausa el juego
                PauseGame();
            else //Si lo vuelves a pulsar se volverá a jugar el juego
                ResumeGame();
        }

        //Si se pulsa 'Q' desde el menú de pausa se vuelve al menú principal
        if(Input.GetKeyDown(KeyCode.Q) && isPause)
        {
            // Resuming first puts timeScale and audio back, since both are global and would stay
            // paused in the loaded scene.
            ResumeGame();
            SceneManager.LoadScene(0);
        }
    }

    public void PlayerDeath() //Cuando el personaje muere
    {
        respawnText.SetActive(true);//En el canvas se muestra el texto para reaparecer
        playerIsDead = true; //Se actualiza el valor de se ha muerto
        rope.SetActive(false); //SE desactiva la cuerda del corazón
        SoundManagerScript.PlaySound("BallonPop"); //Sonido de la muerte
        player.GetComponent<CharacterController2D>().Death(); //Se le pasa al character controller si el personaje ha muerto
        // Cancelled so that the InvokeRepeating that OnEnable starts again on respawn does not run
        // alongside the old one.
        heart.GetComponent<Heart>().CancelInvoke("LengthenRope"); //Se cancela el método que alarga la cuerda
        heart.SetActive(false); //Se desactiva el corazón
    }

    public void RestartGame() //Method to reset the game
    {
        respawnText.SetActive(false); //Se desactiva el texto del respawn del canvas
        playerIsDead = false; //Se actualiza a false que no ha muerto
        player.SetActive(true); //Se activa el jugador
        // Reactivating the heart runs its OnEnable, which resets it to a balloon and restarts rope
        // growth.
        heart.SetActive(true); //Se activa el corazón
        // Fixed start positions for the player and the heart.
        player.transform.position = new Vector2(1.6f, -3.8f); //Se reinicia la posición del jugador
        heart.transform.position = new Vector2(0f, -3.3f); //Se reinicia la posición del corazón
        rope.SetActive(true); //Se activa la cuerda
    }

    //Métodos del menú de pausa
    private void PauseGame() //Método para poner el menú de pausa
    {
        isPause = true;
        ropeLengthText.SetActive(false);
        pauseScreen.SetActive(true);
        pauseText.SetActive(true);
        // timeScale 0 halts physics and deltaTime-based motion, while Update keeps reading keys.
        Time.timeScale = 0;
        AudioListener.pause = true; //Se pausan los audios
    }

    //Para terminar la pausa y volver al juego
    private void ResumeGame()
    {
        isPause = false;
        ropeLengthText.SetActive(true);
        pauseScreen.SetActive(false);
        pauseText.SetActive(false);
        Time.timeScale = 1;
        AudioListener.pause = false;
    }

    //Método para el final bueno
    public void GoodEnding()
    {
        // Both endings reuse the pause state, then unpause only the audio so the end song plays.
        PauseGame(); //Se pausa el juego
        AudioListener.pause = false; //Excepto el audio de la música final
        pauseImage.SetActive(false);
        endSong.SetActive(true);
        goodEnding.SetActive(true);
    }

    //Método para el final malo
    public void BadEnding() 
    {
        PauseGame(); //Se pausa el juego
        AudioListener.pause = false; //Excepto el audio de la música final
        pauseImage.SetActive(false);
        endSong.SetActive(true);
        badEnding.SetActive(true);
    }
}
