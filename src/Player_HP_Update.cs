/*
 * Builds a row of life icons from the first health-change event and removes one icon on each later
 * event.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Player_HP_Update : MonoBehaviour
{
    //Variables
    public GameObject UI_Life;

    private float currentHealth;
    private List<GameObject> lifeNodes = new List<GameObject>();
    
    private void OnEnable()
    {
        EventManager.OnPlayerHealthChangeEvent += UpdateHealth;
    }

    private void OnDisable()
    {
        EventManager.OnPlayerHealthChangeEvent -= UpdateHealth;
    }

    /// <summary>
    /// The first event builds the bar. currentHealth is set only there, so every later event goes
    /// to ManageHealthBar, even one that reports zero.
    /// </summary>
    private void UpdateHealth(float arg)
    {
        // Run first time to set up initial health
        if (currentHealth is 0)
            InitializeHealthBar(arg);
        else
            ManageHealthBar(arg);
    }

    private void ManageHealthBar(float arg)
    {
        // The new health value is the index that gets removed: going from 3 to 2 lives destroys
        // lifeNodes[2], the last icon.
        Destroy(lifeNodes[(int)arg]);
        lifeNodes.RemoveAt((int)arg);
    }

    private void InitializeHealthBar(float arg)
    {
        currentHealth = arg;

        for (int i = 0; i < (int)arg; i++)
        {
            GameObject newLife = Instantiate(UI_Life);
            newLife.transform.SetParent(transform);
            newLife.transform.localScale = new Vector3(1, 1, 1);
            lifeNodes.Add(newLife);
        }
    }
}
