/*
 * Runs a countdown dial: a child needle turns once per minute, and a child label shows the minutes
 * left, starting at 5. Frame time is gathered into whole seconds, the needle turns on each new
 * second, and every 60 seconds one minute is taken off until the count reaches 0 and the timer
 * stops.
 */
using UnityEngine;

public class InGameTimer : MonoBehaviour {
    private int totalMin = 5;
    /// <summary>
    /// Starts at -1, unlike the starting second 0, so the first update places the needle.
    /// </summary>
    private int oldSecond = -1;

    Transform niddle;
    UILabel counter;

    int second;
    float dTime;

    bool timerStop;

    void Awake()
    {
        Initialization();
    }

    void Update()
    {
        if (!timerStop)
        {
            TimerWorks();
        }
    }

    void Initialization()
    {
        niddle = transform.Find("TimerNiddle");
        counter = transform.Find("DialogBox").GetComponent<UILabel>();

        counter.text = totalMin.ToString();
    }

    void NiddleMoves()
    {
        Vector3 tempEuler = new Vector3(0, 0, niddle.localEulerAngles.z);
        // Six degrees per second, negative so the needle turns clockwise; second 15 gives -90.
        tempEuler.z = -second * 6;

        if(tempEuler.z <= -360)
        {
            tempEuler.z = 0;
        }

        niddle.localEulerAngles = tempEuler;
    }

    void TimerWorks()
    {
        dTime += Time.deltaTime;

        if (dTime >= 1)
        {
            // Any time past one second is dropped, so ticks never come faster than one per second.
            dTime = 0;
            second++;
        }
        
        if (oldSecond != second)
        {
            // Second 60 wraps to 0 and costs a minute before the needle moves.
            if (second > 59)
            {
                second = 0;
                MinusMinute();
            }
            oldSecond = second;
            NiddleMoves();
        }
    }

    void MinusMinute()
    {
        totalMin--;

        // The timer stops when the minute count reaches 0, and the label shows 0.
        if(totalMin <= 0)
        {
            timerStop = true;
            totalMin = 0;
        }
        counter.text = totalMin.ToString();
    }
}
