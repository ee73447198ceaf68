/*
 * Persistent singleton that builds the fixed game catalogue in code by appending cars, avatars and
 * levels to public lists during Awake. Other code looks up cars and avatars by ID through it. Only
 * the surviving instance loads data, since duplicates are destroyed before LoadGameData runs. The
 * cars list holds shared catalogue records, and CloneCarObject returns a copy of the stats whose
 * race fields start fresh.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameData : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake, and GAME reads catalogue entries through it.
    /// </summary>
    public static GameData instance = null;

    public List<Car> cars = new List<Car>();
    public List<UserAvatar> avatars = new List<UserAvatar>();
    public List<Level> levels = new List<Level>();
    /// <summary>
    /// Serialized links that stay empty unless set in the Inspector.
    /// </summary>
    public string moreGamesLink = string.Empty;
    public string rateLink = string.Empty;
    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);

        if (FindObjectsOfType(GetType()).Length > 1)
        {
            Destroy(gameObject);
            return;
        }

        if (!instance)
        {
            instance = this;
        }

        // Reached only by the instance that survived the duplicate check.
        LoadGameData();
    }


    /// <summary>
    /// Entries are appended and never replaced, so calling this again would duplicate every item.
    /// </summary>
    public void LoadGameData()
    {
        //load all cars in the cars list
        AddDefaultCars();
        //load all avatars in the avatar list
        AddDefaultAvatars();
        //load all levels in the levels list
        AddDefaultLevels();
    }

    void AddDefaultAvatars()
    {
       

        // Arguments are the ID and then the coin price. IDs run from 0 to 19 and match list
        // positions, and avatar 0 costs nothing.
        avatars.Add(new UserAvatar(0, 0)); //free
        avatars.Add(new UserAvatar(1, 1000));
        avatars.Add(new UserAvatar(2, 2000));
        avatars.Add(new UserAvatar(3, 5000));
        avatars.Add(new UserAvatar(4, 7000));
        avatars.Add(new UserAvatar(5, 8000));
        avatars.Add(new UserAvatar(6, 8000));
        avatars.Add(new UserAvatar(7, 8000));
        avatars.Add(new UserAvatar(8, 10000));
        avatars.Add(new UserAvatar(9, 12500));
        avatars.Add(new UserAvatar(10, 15000));
        avatars.Add(new UserAvatar(11, 17500));
        avatars.Add(new UserAvatar(12, 20000));
        avatars.Add(new UserAvatar(13, 25000));
        avatars.Add(new UserAvatar(14, 30000));
        avatars.Add(new UserAvatar(15, 35000));
        avatars.Add(new UserAvatar(16, 40000));
        avatars.Add(new UserAvatar(17, 45000));
        avatars.Add(new UserAvatar(18, 50000));
        avatars.Add(new UserAvatar(19, 75000));
    }

    void AddDefaultLevels()
    {
        
        // Arguments are track, title, difficulty, opponent count, reward and laps, so LEVEL 5 uses
        // track 4, difficulty 4, two opponents, a 5000 reward and two laps. Track numbers repeat
        // across levels, and the level number exists only in the title and the list position.
        levels.Add(new Level(0, "LEVEL 1", 1, 2, 500, 2));
        levels.Add(new Level(1, "LEVEL 2", 2, 2, 1000, 2));
        levels.Add(new Level(0, "LEVEL 3", 3, 3, 1000, 2));
        levels.Add(new Level(2, "LEVEL 4", 4, 4, 2000, 2));
        levels.Add(new Level(4, "LEVEL 5", 4, 2, 5000, 2));
        levels.Add(new Level(2, "LEVEL 6", 5, 3, 10000, 2));
        levels.Add(new Level(5, "LEVEL 7", 6, 3, 15000, 2));
        levels.Add(new Level(3, "LEVEL 8", 6, 3, 15000, 2));
        levels.Add(new Level(6, "LEVEL 9", 6, 3, 15000, 2));
        levels.Add(new Level(2, "LEVEL 10", 7, 3, 25000, 3));
        levels.Add(new Level(1, "LEVEL 11", 7, 3, 25000, 2));
        levels.Add(new Level(0, "LEVEL 12", 7, 3, 25000, 2));
        levels.Add(new Level(2, "LEVEL 13", 8, 3, 25000, 2));
        levels.Add(new Level(3, "LEVEL 14", 8, 3, 25000, 2));
        levels.Add(new Level(4, "LEVEL 15", 8, 3, 25000, 2));
        levels.Add(new Level(5, "LEVEL 16", 9, 3, 25000, 2));
        levels.Add(new Level(6, "LEVEL 17", 9, 3, 25000, 2));
        levels.Add(new Level(1, "LEVEL 18", 9, 3, 25000, 3));
        levels.Add(new Level(0, "LEVEL 19", 10, 3, 30000, 3));
        levels.Add(new Level(2, "LEVEL 20", 10, 3, 30000, 3));
        levels.Add(new Level(0, "LEVEL 21", 10, 3, 30000, 3));
        levels.Add(new Level(2, "LEVEL 22", 10, 3, 30000, 4));
        levels.Add(new Level(5, "LEVEL 23", 10, 3, 35000, 4));
        levels.Add(new Level(3, "LEVEL 24", 11, 4, 35000, 4));
        levels.Add(new Level(7, "LEVEL 25", 11, 3, 35000, 3));
        levels.Add(new Level(6, "LEVEL 26", 11, 6, 35000, 2));
        levels.Add(new Level(5, "LEVEL 27", 12, 6, 35000, 2));
        levels.Add(new Level(4, "LEVEL 28", 12, 4, 35000, 2));
        levels.Add(new Level(7, "LEVEL 29", 13, 2, 35000, 2));
        levels.Add(new Level(6, "LEVEL 30", 14, 3, 35000, 5));
        levels.Add(new Level(1, "LEVEL 31", 14, 3, 45000, 3));
        levels.Add(new Level(0, "LEVEL 32", 15, 1, 45000, 2));
        levels.Add(new Level(2, "LEVEL 33", 15, 3, 45000, 2));
        levels.Add(new Level(3, "LEVEL 34", 15, 4, 45000, 1));
        levels.Add(new Level(6, "LEVEL 35", 15, 5, 45000, 2));
        levels.Add(new Level(5, "LEVEL 36", 15, 6, 45000, 3));
        levels.Add(new Level(6, "LEVEL 37", 16, 3, 50000, 2));
        levels.Add(new Level(5, "LEVEL 38", 16, 3, 50000, 5));
        levels.Add(new Level(6, "LEVEL 39", 16, 4, 50000, 4));
        levels.Add(new Level(1, "LEVEL 40", 17, 5, 50000, 5));
        levels.Add(new Level(2, "LEVEL 41", 17, 6, 50000, 4));
        levels.Add(new Level(3, "LEVEL 42", 17, 7, 50000, 4));
        levels.Add(new Level(4, "LEVEL 43", 18, 5, 50000, 5));
        levels.Add(new Level(5, "LEVEL 44", 18, 6, 50000, 3));
        levels.Add(new Level(6, "LEVEL 45", 18, 7, 50000, 2));
        levels.Add(new Level(1, "LEVEL 46", 19, 8, 50000, 2));
        levels.Add(new Level(0, "LEVEL 47", 19, 10, 50000, 3));
        levels.Add(new Level(2, "LEVEL 48", 20, 10, 50000, 3));
        levels.Add(new Level(3, "LEVEL 49", 20, 10, 50000, 7));
        levels.Add(new Level(4, "LEVEL 50", 20, 10, 50000, 5));
    }
    void AddDefaultCars()
    {
        // Arguments are ID, name, price, top speed, nitro, handling and brakes. Car 0 is free and
        // is the one GAME grants to a new profile.
        cars.Add(new Car(0, "Hydra", 0, 6, 0, 5, 5));
        cars.Add(new Car(1, "Onyx", 5000, 7,3,4,7 ));
        cars.Add(new Car(2, "Dominion", 25000,9, 5 ,7, 9));
        cars.Add(new Car(3, "Prodigy", 75000, 10,7,7,10));
        cars.Add(new Car(4, "Phantom",150000, 10,8,7,11));
        cars.Add(new Car(5, "Behemoth", 300000, 12, 10, 8, 12));
        cars.Add(new Car(6, "Viper", 500000, 13, 2, 3, 18));
        cars.Add(new Car(7, "Hercules", 750000, 15, 8, 4, 10));
        cars.Add(new Car(8, "Daydream", 1000000, 16, 15, 10, 17));
        cars.Add(new Car(9, "Supremacy", 1500000, 18, 18, 14, 18));
        
    }

    /// <summary>
    /// Copies only the catalogue stats through the constructor, so thisCarObject, the lap count,
    /// the waypoint list and carType start at their defaults.
    /// </summary>
    public Car CloneCarObject(Car carObj) //Function does not clone game object.Instead it clones all states
    {
        Car carClone = new Car(carObj.id, carObj.carName, carObj.carPrice, carObj.topSpeed, carObj.nitro, carObj.handling, carObj.brakes);
        return carClone;
    }

    public Car GetCarById(int id)
    {
        // List.Find returns null when no car has the ID, and if IDs repeat, the first match wins.
        return cars.Find(p => p.id == id);
    }

    public UserAvatar GetAvatarById(int id)
    {
        // Same lookup over the avatars, which also returns null when nothing matches.
        return avatars.Find(p => p.id == id);
    }
}
