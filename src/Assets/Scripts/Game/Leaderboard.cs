/*
 * Ranks the race's cars by each EVPSmartAICarController's totalDistancePassed and shows the
 * player's place; SetCars must run first to add the PositionHolders.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Leaderboard : MonoBehaviour
{
    public Text positionText;

    private GameObject[] cars = new GameObject[0];

    public void SetCars(GameObject[] cars)
    {
        this.cars = cars;
        foreach (GameObject _car in cars)
        {
            _car.AddComponent<PositionHolder>();
        }
    }

    public void UpdateUI(GameObject playerCar)
    {
        // Furthest first: distances 120, 300 and 80 give places 2, 1 and 3, so a player at 120
        // reads "2/3".
        GameObject[] _ranking = cars.OrderByDescending(c => c.GetComponent<EVPSmartAICarController>().totalDistancePassed).ToArray();
        for (int i = 0; i < _ranking.Length; i++)
        {
            _ranking[i].GetComponent<PositionHolder>().Position = i + 1;
        }
        positionText.text = playerCar.GetComponent<PositionHolder>().Position + "/" + cars.Length;
    }

    public class PositionHolder : MonoBehaviour
    {
        public int Position { get; set; }
    }
}
