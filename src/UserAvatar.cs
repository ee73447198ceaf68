/*
 * Avatar catalogue entry pairing an ID with its coin price.
 */
using UnityEngine;

public class UserAvatar
{

    public int id;
    public int avatarPrice;

    public UserAvatar(int id, int avatarPrice)
    {
        this.id = id;
        this.avatarPrice = avatarPrice;
    }
}
