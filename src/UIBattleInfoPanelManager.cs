/*
 * Holds the battle readouts for elapsed time, enemy count and player speed, and rewrites the
 * matching Text each time a value is set. EnemyNum and TotalEnemyNum both redraw the same
 * "count/total" label, so either one can be set first.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBattleInfoPanelManager : MonoInstance<UIBattleInfoPanelManager>
{
    public Text gameTimeText;
    public Text enemyNumText;
    public Text playerSpeedText;

    private float gameTime;
    private int enemyNum;
    private int totalEnemyNum; // 스테이지에 있는 적의 수
    private float playerSpeed;

    // Use this for initialization
	void Start ()
    { 
	}
	
	// Update is called once per frame
	void Update ()
    {	
	}

    public float GameTime
    {
        get { return gameTime; }
        set
        {
            if (value < 0f)
            {
                value = 0f;
            }

            // Stores and redraws only when the whole-second part changes, so the label updates at
            // most once per second; a value in the same second is dropped and gameTime keeps the
            // earlier value.
            if(Mathf.FloorToInt(gameTime) != Mathf.FloorToInt(value))
            {
                gameTime = value;
                // Minutes and seconds, each padded to two digits: 125.7 gives 02:05.
                gameTimeText.text = Mathf.Floor(gameTime / 60f).ToString("00") + ":" + Mathf.Floor(gameTime % 60f).ToString("00");
            }
        }
    }

    public int EnemyNum
    {
        get { return enemyNum; }
        set
        {
            enemyNum = value;
            enemyNumText.text = enemyNum.ToString() + "/" + totalEnemyNum.ToString();
        }
    }

    public int TotalEnemyNum
    {
        set
        {
            totalEnemyNum = value;
            enemyNumText.text = enemyNum.ToString() + "/" + totalEnemyNum.ToString();
        }
        get { return totalEnemyNum; }
    }

    public float PlayerSpeed
    {
        get { return playerSpeed; }
        set
        {
            // Stores the value times 1.25, so 40 is shown as 50.0 km/h.
            playerSpeed = value * 1.25f; //테스트 메모리 짝퉁 스피드 조절
            playerSpeedText.text = playerSpeed.ToString("0.0") + " km/h";
        }
    }
}
