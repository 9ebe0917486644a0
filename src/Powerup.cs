/*
 * A bobbing pickup: it floats in a sine wave around its spawn height, and when the player's object
 * enters its trigger it grants ethics with a bark or, if EthicsRestore is zero, health, then
 * destroys itself. The player script is found by the name PlayerMans on first contact if
 * unassigned, and contact is ignored without it.
 */
using UnityEngine;

public class Powerup : MonoBehaviour {

    public PlayerMovement playerScript;

    public float fWaveTimer = 0f; // Cycle this counter.
    public float fStartingYValue;
    public float HealthRestore;
    public float EthicsRestore;

    private float WaveAmplitude = 0.5f;
    private float WaveFrequency = 4f;

	// Use this for initialization
	void Start () {
        // A random phase keeps pickups from bobbing in step.
        fWaveTimer = Random.value;
        fStartingYValue = transform.position.y;
	}
	
	// Update is called once per frame
	public void Update () {
        fWaveTimer += Time.smoothDeltaTime;
        if (fWaveTimer > WaveFrequency)
        {
            fWaveTimer -= WaveFrequency;
        }

        Vector3 holderP = transform.position;
        // 6.28 approximates 2π, so one full ±0.5 bob takes WaveFrequency (4) seconds.
        holderP.y = fStartingYValue + Mathf.Sin(6.28f * (fWaveTimer / WaveFrequency)) * WaveAmplitude;
        transform.position = holderP;
	}


    protected virtual bool GetPlayerScript()
    {
        GameObject holder = GameObject.Find("PlayerMans");
        if (holder != null)
        {
            playerScript = holder.GetComponent<PlayerMovement>();
        }

        return playerScript != null;
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        if (playerScript == null && !GetPlayerScript())
        {
            return;
        }

        if (other.gameObject == playerScript.gameObject)
        {
            // Player got me!
            if (EthicsRestore != 0f)
            {
                playerScript.ChangeEthics(EthicsRestore);
                playerScript.BarkFoundJournalisms();
            }
            else if (HealthRestore != 0f)
            {
                playerScript.GiveHealth(HealthRestore);
            }
            Destroy(this.gameObject);
        }
    }



}
