using UnityEngine;

/// <summary>
/// Static sound player. Clips are loaded by name from a Resources folder.
/// </summary>
public class SoundManagerScript : MonoBehaviour
{
    public static AudioClip ballonHit, ballonPop, cutRope, death, ropeLengthening, stone,
       jump, heart, enemyDeath, jumpHeart;

    /// <summary>
    /// Shared by every caller, and set by whichever instance woke last.
    /// </summary>
    static AudioSource audioSrc;

    /// <summary>
    /// PlaySound relies on this having run, since it fills the clips and the AudioSource.
    /// </summary>
    private void Awake()
    {
        //Se cargan los sonidos guardados dinámicamente
        ballonHit = Resources.Load<AudioClip>("BallonHit");
        // Resources.Load returns null when no clip with that name exists under Resources.
        ballonPop = Resources.Load<AudioClip>("BallonPop");
        cutRope = Resources.Load<AudioClip>("CutRope");
        death = Resources.Load<AudioClip>("Death");
        ropeLengthening = Resources.Load<AudioClip>("RopeLengthening");
        stone = Resources.Load<AudioClip>("Stone");
        jump = Resources.Load<AudioClip>("Jump");
        heart = Resources.Load<AudioClip>("Heart"); 
        enemyDeath = Resources.Load<AudioClip>("EnemyDeath");
        jumpHeart = Resources.Load<AudioClip>("JumpHeart");

        audioSrc = GetComponent<AudioSource>();
    }

    public static void PlaySound(string clip) //Método del sonido que recibe un string como parámetro
    {
        // The name must match a case exactly, and any other string plays nothing.
        switch (clip)
        {
            case "BallonHit":
                // PlayOneShot lets clips overlap on the single source.
                audioSrc.PlayOneShot(ballonHit); //Sonido de rebote contra muro/enemigo
                break;
            case "BallonPop":
                audioSrc.PlayOneShot(ballonPop); //Sonido de la pinchada del globo
                break;
            case "CutRope":
                audioSrc.PlayOneShot(cutRope); //Sonido del corte de la cuerda
                break;
            case "Death":
                audioSrc.PlayOneShot(death); //Sonido de la muerte del jugador al caer encima de un corazón o bien tocar agua
                break;
            case "RopeLengthening":
                audioSrc.PlayOneShot(ropeLengthening); //Sonido de alargarse la cuerda
                break;
            case "Stone":
                audioSrc.PlayOneShot(stone); //Sonido de transformación en piedra del jugador
                break;
            case "Jump":
                audioSrc.PlayOneShot(jump); //Sonido del salto del jugador 
                break;
            case "Heart":
                audioSrc.PlayOneShot(heart); //Sonido de transformación en corazón/globo del jugador
                break;
            case "EnemyDeath":
                audioSrc.PlayOneShot(enemyDeath); //Sonido de la muerte del enemigo
                break;
            case "JumpHeart":
                audioSrc.PlayOneShot(jumpHeart); //Sonido del salto del jugador sobre un corazón
                break;
        }
    }
}
