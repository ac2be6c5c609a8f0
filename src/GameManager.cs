/*
 * Runs the match as a chain of waves. Init builds numberWaves Wave objects, gives the first four a
 * food kind, subscribes goToNext to each wave's end notification, then starts wave 0 and its
 * music. Each time a wave ends, goToNext updates the table and plate sprites, advances waveNumber,
 * switches music and activates the next wave. After the wave at index 3 ends, it schedules a
 * return to the start scene five seconds later. Start calls Init only in debug mode; the network
 * server calls it once enough players have joined.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {
    public int PlayersCount = 4;
    public float roundDuration;
    public float numberWaves;
    public GameObject wave;
    public AudioManager audiomanager;
    private List<GameObject> waves;
    private float timeStart;
    private int waveNumber;

    public Text Count;

    public bool debugMode;

   

    // Use this for initialization
    void Start () {
        if (debugMode)
            Init();
    }

    public void Init()
    {
        waveNumber = 0;
        waves = new List<GameObject>();

        // goToNext activates indices up to 3, so four waves are needed for a full match.
        for (int i = 0; i< numberWaves; i++)
        {
            waves.Add(Instantiate(wave));
            waves[i].GetComponent<Wave>().setDuration(roundDuration);
            if (i == 0)
                waves[i].GetComponent<Wave>().FoodProp = Food.FoodType.rigatone;
            else if (i == 1)
                waves[i].GetComponent<Wave>().FoodProp = Food.FoodType.sushi;
            else if (i == 2)
                waves[i].GetComponent<Wave>().FoodProp = Food.FoodType.gambero;
            else if (i == 3)
                waves[i].GetComponent<Wave>().FoodProp = Food.FoodType.scarafaggio;
        }

        for (int i = 0; i < waves.Count; i++)
        {
            waves[i].GetComponent<Wave>().notification += goToNext;
        }

        // Music index follows wave index, so the audio clip list needs one entry per wave played.
        audiomanager.updateMusic(waveNumber);
        waves[waveNumber].GetComponent<Wave>().activate();
    }

    // Update is called once per frame

    void Update () {
        // Number keys change how many joined players the server waits for before calling Init.
        if (Input.GetKeyDown(KeyCode.Alpha1))
            PlayersCount = 1;
        else if (Input.GetKeyDown(KeyCode.Alpha2))
            PlayersCount = 2;
        else if (Input.GetKeyDown(KeyCode.Alpha3))
            PlayersCount = 3;
        else if (Input.GetKeyDown(KeyCode.Alpha4))
            PlayersCount = 4;
    }

    IEnumerator CountDown()
    {
        Count.text = "" + 3;
        yield return new WaitForSeconds(1);
        Count.text = "" + 2;
        yield return new WaitForSeconds(1);
        Count.text = "" + 1;
        yield return new WaitForSeconds(1);
        Count.text = "" + 0;

        GameObject.FindGameObjectWithTag("Table").GetComponent<Table>().UpdateSprite(waveNumber);

        GameObject[] plates = GameObject.FindGameObjectsWithTag("plate");
        foreach (GameObject plate in plates)
            plate.GetComponent<Plate>().UpdateSprite(waveNumber);

        waveNumber++;

        waves[waveNumber].GetComponent<Wave>().activate();
        Count.text = "";
    }

    void goToNext()
    {
        if (waveNumber < 3)
        {
            // Table and plates take the sprite for the wave that just ended (index 0–2), before
            // the counter moves on.
            GameObject.FindGameObjectWithTag("Table").GetComponent<Table>().UpdateSprite(waveNumber);

            GameObject[] plates = GameObject.FindGameObjectsWithTag("plate");
            foreach (GameObject plate in plates)
                plate.GetComponent<Plate>().UpdateSprite(waveNumber);


            waveNumber++;
            audiomanager.updateMusic(waveNumber);
            waves[waveNumber].GetComponent<Wave>().activate();
        }
        else
        {
            // Invoke finds the method by its name string, so renaming restart breaks this call
            // without a compile error.
            Invoke("restart", 5f);
        }

       
    }

    void restart()
    {
        SceneManager.LoadScene("StartScene");
    }
}
