using UnityEngine;

/// <summary>
/// A killable enemy. Its death switches the game to the bad ending.
/// </summary>
public class Enemy : MonoBehaviour
{
    [SerializeField] private GameObject enemyDeathExplosionPrefab; //Prefab de la explosión al morir el enemigo
    [SerializeField] private GameObject bloodPrefab; //Prefab de la huella de sangre que queda al morir el enemigo
    [SerializeField] private LayerMask whatIsGround; //Capas que es el suelo

    public void Death() //Método de la muerte del enemigo
    {
        // This flag makes reaching the end give the bad ending.
        GameManager.Instance.enemyKill = true; //Se actualiza a true el booleano de que el enemigo fue asesinado

        SoundManagerScript.PlaySound("EnemyDeath");

        GameObject deathExplosion = Instantiate(enemyDeathExplosionPrefab, gameObject.transform.position, Quaternion.identity); //Se crea el prefab de la explosión

        // Blood is placed on the first ground within 100 units straight below.
        RaycastHit2D hit = Physics2D.Raycast(transform.position, -Vector2.up, 100f, whatIsGround); //Se crea un rayo que detectará el suelo
        GameObject blood = Instantiate(bloodPrefab, hit.point, Quaternion.identity); //Se crea el prefab de la mancha de sangre

        blood.transform.localScale = new Vector2(GetDirection(), 1); //Se le da dirección aleatoria a la scala de la huella de sangre
        
        Destroy(deathExplosion, 1f); //Se destruye el prefab de la explosión
        Destroy(gameObject); //Se destruye el enemigo
    }

    //Se realiza un random de las posibles direcciones de la huella de sangre
    private int GetDirection()
    {
        // The integer upper bound is exclusive, so value is 1 or 2, and each side comes up half
        // the time.
        int value = Random.Range(1, 3);
        if (value == 1)
        {
            return -1;
        }
        return 1;
    }
}
