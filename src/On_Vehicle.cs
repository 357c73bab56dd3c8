/*
 * Shows only the selected car's models. The stored 1-based car becomes a 0-based index, all
 * variants are hidden and the four at that index are shown. The loop runs over Engine.Length, so
 * each coach array needs at least that many entries.
 */
using UnityEngine;

public class On_Vehicle : MonoBehaviour
{
    public GameObject[] Engine;
    public GameObject[] Coach1;
    public GameObject[] Coach2;
    public GameObject[] Coach3;
	// Use this for initialization

	int Car;
	void Start () {
        if (PlayerPrefs.GetInt("car") == 0)
        {
            PlayerPrefs.SetInt("car", 1);
        }

        Car = PlayerPrefs.GetInt("car")-1;
		for (int i = 0; i < Engine.Length; i++)
        {
            Engine[i].SetActive(false);
            Coach1[i].SetActive(false);
            Coach2[i].SetActive(false);
            Coach3[i].SetActive(false);
        }
        Engine[Car].SetActive(true);
        Coach1[Car].SetActive(true);
        Coach2[Car].SetActive(true);
        Coach3[Car].SetActive(true);
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
