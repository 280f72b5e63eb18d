/*
 * A player-only trigger zone. On the first entry it sets GameManager's entercol and triger flags
 * and halves time speed. On exit it deactivates itself and sets PARTICAL.
 */
using UnityEngine;

public class trigerpartical : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        // The triger flag lets only the first player entry act. It depends on GameManager.instance
        // having been assigned in Start.
        if (other.gameObject.tag == "Player" && !GameManager.instance.triger)
        {
            GameManager.instance.entercol = true;
            GameManager.instance.triger = true;
            Time.timeScale = 0.5f;
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            gameObject.SetActive(false);
            GameManager.instance.PARTICAL = true;
            gameObject.GetComponent<MapMarker>().hide();
        }
    }
}
