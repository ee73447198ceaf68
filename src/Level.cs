/*
 * Plain level definition holding track, difficulty, opponent count, reward and laps. The
 * constructor takes opponents before reward, unlike the field order.
 */
using UnityEngine;


public class Level 
{
    public int trackNumber;
    public string title;
    public int difficulty;
    public int reward;
    public int opponentCars;
    public int totalLaps;
    public Level(int trackNumber , string title, int difficulty, int opponents, int reward, int totalLaps)
    {
        this.trackNumber = trackNumber;
        this.title = title;
        this.difficulty = difficulty;
        this.opponentCars = opponents;
        this.reward = reward;
        this.totalLaps = totalLaps;
    }
}
