using TMPro;
using UnityEngine;

public class UIManager : MonoBehaviour
{
    public static UIManager Instance { get; set; } //Instancia del UI Manager

    [SerializeField] private TextMeshProUGUI ropeLengthText; //Texto del canvas de la longitud de la cuerda

    public void Awake() { Instance = this; } //Se realiza la instancia

    /// <summary>
    /// For 1.5 this shows "Cuerda: 1.5m".
    /// </summary>
    public void NewRopeLength(float length)
    {
        // ToString uses the current culture, so 1.5 may show as "1,5".
        ropeLengthText.text= "Cuerda: " + length.ToString() + "m"; //Se actualiza el texto del canvas para adaptarse a la longitud de la cuerda
    }
}
