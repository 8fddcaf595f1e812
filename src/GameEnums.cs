/*
 * Holds two nested enums for the four foods and five rewards, numbered from zero.
 */
using UnityEngine;

public class GameEnums : MonoBehaviour
{
    public enum eFood
    {
        SANDWICH = 0,
        SOUP,
        CUPCAKE,
        KEBABS,
    }

    public enum eReward
    {
        REWARD1 = 0,
        REWARD2,
        REWARD3,
        REWARD4,
        REWARD5,
    }
}
