/*
 * Collects pickups touched by this object's trigger and plays a short grow-and-fade effect on the
 * last one collected. When a pickup's tag matches, it reports the pickup to WorldController, which
 * then handles energy, coins or gold. FixedUpdate then animates that object and hides it. All
 * pickups are ignored once the player has crashed.
 */
using UnityEngine;

public class CoinDetector : MonoBehaviour {

    private GameObject worldController;
    private GameObject tempGameObject;
    private bool effect;
    private float effectTime;
    private float originalScale;

    // Use this for initialization
    void Start () {
        worldController = GameObject.Find("WorldController");
        // A placeholder, so that the first pickup has an object to hide.
        tempGameObject = new GameObject();
	}

	// colliding with energy or coins / trigger
	void OnTriggerEnter2D (Collider2D other)
	{
		if(worldController.GetComponent<WorldController>().playerCrashed == false)
		{
			if (other.gameObject.CompareTag ("Energy"))
			{
				worldController.GetComponent<WorldController>().FillEnergy();
				effect = true;
			}
			else if (other.gameObject.CompareTag ("StartSign"))
			{
				// The start sign gets no collect effect, so it returns before the effect setup.
				worldController.GetComponent<WorldController>().StartSign();
				return;
			}
			else if (other.gameObject.CompareTag ("Coin1"))
			{
				worldController.GetComponent<WorldController>().AddCoins1();
				effect = true;
			}
			else if (other.gameObject.CompareTag ("Coin2"))
			{
				worldController.GetComponent<WorldController>().AddCoins2();
				effect = true;
			}
			else if (other.gameObject.CompareTag ("CoinRand"))
			{
				worldController.GetComponent<WorldController>().AddCoinRand();
				effect = true;
			}
			else if (other.gameObject.CompareTag ("Gold"))
			{
				worldController.GetComponent<WorldController>().AddGold();
				effect = true;
			}				
			else
			{
				return;
			}

			if(effect == true)
			{
                if(tempGameObject)
                {
                    // A new pickup during a running effect hides the previous object at once.
                    tempGameObject.SetActive(false);
                }
                tempGameObject = other.gameObject;
                originalScale = tempGameObject.transform.localScale.x;
			}

        }
	}
  
    void FixedUpdate () {

        if(effect == true)
        {
            effectTime = effectTime + Time.deltaTime;
            // Scale grows by three times the original per second and alpha falls by 4 per second:
            // at 0.25 s the item is 1.75 times its size and fully transparent, and it is then
            // disabled.
            tempGameObject.transform.localScale = new Vector3(originalScale + effectTime*originalScale*3, originalScale + effectTime*originalScale*3, 1);
            tempGameObject.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f-effectTime*4f);
            if(effectTime > 0.25f)
            {
                effect = false;
                effectTime = 0f;
                tempGameObject.SetActive(false);       
            }

        }
    }

}
