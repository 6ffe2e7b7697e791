using UnityEngine;

public class RoomManager : MonoBehaviour
{
    private GameObject virtualCam;

    private void Start()
    {
        // The first child must be the room's virtual camera.
        virtualCam = transform.GetChild(0).gameObject; //Accede a la cámara virtual en el gameobject hijo
    }

    private void OnTriggerEnter2D(Collider2D collision) //Se comprueba si estás dentro del trigger que activa la habitación
    {
        // Trigger colliders on the player are ignored, so only its solid body switches rooms.
        if (collision.CompareTag("Player") && !collision.isTrigger)
        {
            virtualCam.SetActive(true); //Se activa la cámara virtual de la habitación
        }
    }

    private void OnTriggerExit2D(Collider2D collision) //Se comprueba si el personaje está fuerda de los límites de la habitación
    {
        if (collision.CompareTag("Player") && !collision.isTrigger)
        {
            virtualCam.SetActive(false);
        }
    }
}
