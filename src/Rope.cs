using UnityEngine;

//Crea la cuerda
public class Rope : MonoBehaviour
{
    private LineRenderer lineRenderer;
    public GameObject pos1; //Un punto de la cuerda (el jugador)
    public GameObject pos2; //Otro punto de la cuerda (el globo)

    void Start()
    {
        lineRenderer= GetComponent<LineRenderer>();
    }
    void Update()
    {
        // The LineRenderer needs at least two positions. Both ends are refreshed every frame to
        // follow the player and the heart.
        lineRenderer.SetPosition(0, pos1.transform.position); //Establece el punto 1 de la cuerda
        lineRenderer.SetPosition(1, pos2.transform.position); //Establece el punto 2 de la cuerda
    }
}
