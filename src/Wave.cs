/*
 * Spawns and tracks batches of one food kind around a table for a set duration. activate resets
 * the counter, starts the timer coroutine and spawns the first batch. handlePlate creates
 * numberFood items scattered within ±distanceSpawn of the table, with at most one gold and one bad
 * item per batch. subCounter runs as items are eaten, and an emptied batch is refilled until time
 * runs out. On timeout the wave notifies GameManager, stops refilling, makes every gripper release
 * its food and destroys what remains.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Wave : MonoBehaviour {
    public Action notification;

    public GameObject food;
    public Transform table;

    public int numberFood;

    private float waveDuration;

    public float distanceSpawnX;
    public float distanceSpawnY;

    public Food.FoodType FoodProp { get; set; }

    private bool finish;

    public float goldProb;
    public float badProb;

    List<GameObject> foods;


    private int foodCounter;

    public void activate()
    {
        foodCounter = 0;
        finish = false;

        foods = new List<GameObject>();
        StartCoroutine(timeStart());
        handleWave();
    }

    IEnumerator timeStart()
    {
        yield return new WaitForSeconds(waveDuration);
        // Runs before finish is set, so the next wave is activated while this one still counts as
        // running.
        notification();
        finish = true;

        // tolgo il piatto ai player

        PointOfEffectController[] players = FindObjectsOfType<PointOfEffectController>();

        Array.ForEach<PointOfEffectController>(players, (player) => player.ReleaseAllFood());


        // Holds only items not yet eaten, since subCounter removes eaten ones from the list.
        for (int i = 0; i < foods.Count; i++)
        {
            Destroy(foods[i]);
        }
    }

    public void setDuration(float wd)
    {
        waveDuration = wd;
    }

    void handleWave()
    {
        if (!finish)
        {
            handlePlate();
        }
    }

    void handlePlate()
    {
        GameObject instXplate = null;
        //per ogni piatto devo istanziare un nuovo piatto e stampare sopra n oggetti
        foodCounter = numberFood;

        bool foodGold = false;
        bool foodBad = false;


        // Each batch rolls once per grade: goldProb 0.2 gives a gold item in about one batch in
        // five.
        if (UnityEngine.Random.value < goldProb)
            foodGold = true;

        if (UnityEngine.Random.value < badProb)
            foodBad = true;
        //creo food

        for (int i = 0; i < numberFood; i++)
        {
            instXplate = Instantiate(food);
            instXplate.GetComponent<Food>().FoodProperty = FoodProp;
            //istanzio le posizioni 
            if (foodGold)
            {
                // Gold takes the first item and bad the next one, so both can appear in one batch.
                instXplate.GetComponent<Food>().FoodHealthProperty = Food.FoodHealth.gold;
                foodGold = false;
            }
            else if(foodBad)
            {
                instXplate.GetComponent<Food>().FoodHealthProperty = Food.FoodHealth.bad;
                foodBad = false;
            }
            else
            {
                instXplate.GetComponent<Food>().FoodHealthProperty = Food.FoodHealth.standard;
            }

            instXplate.GetComponent<Food>().SetType();
            float distanceX = UnityEngine.Random.Range(-distanceSpawnX, distanceSpawnX);
            float distanceY = UnityEngine.Random.Range(-distanceSpawnY, distanceSpawnY);
            // The two-argument Vector3 puts spawned food at z 0.
            instXplate.transform.position = new Vector3(table.position.x + distanceX, table.position.y + distanceY);

            instXplate.GetComponent<Food>().id = i;

            instXplate.GetComponent<Food>().setWave(gameObject);

            foods.Add(instXplate);
        }
    }
    public void subCounter(GameObject eatenFood)
    {
        foodCounter--;

        

        // Ids are batch indices, unique only within one batch, which is all the list holds.
        int index =  foods.FindIndex(x => x.GetComponent<Food>().id == eatenFood.GetComponent<Food>().id);

        foods.RemoveAt(index);

        // A batch whose last item is bad ends without eating it: with numberFood 3 and one bad
        // item, two eats bring the counter to 1 and the bad item is discarded, reaching 0.
        if(foodCounter == 1 && foods[0].GetComponent<Food>().FoodHealthProperty == Food.FoodHealth.bad)
        {
            foodCounter--;
            // Whoever holds the discarded item lets it go first, as at the end of a wave.
            FoodController lastFood = foods[0].GetComponentInChildren<FoodController>();
            if (lastFood.currentGriper != null)
                lastFood.currentGriper.GetComponent<PointOfEffectController>().ReleaseFood(lastFood.gameObject);
            Destroy(foods[0]);
            foods.RemoveAt(0);
        }

        Destroy(eatenFood);

        // The finish check stops refilling after the timer ends.
        if (foodCounter==0 && !finish)
        {
            handlePlate();
        }
    }
}
