/*
 * Holds the current level name and locomotion settings in a serializable form. SaveSystem turns it
 * into JSON and back.
 */
using UnityEngine;

[System.Serializable]
public class SaveData
{
    public string currentLevel;
    public MovementType moveType;
    public float moveSpeed;
    public RotationType rotType;
    public float rotateSpeed;

    public SaveData(string level, float mSpeed, float rSpeed, MovementType mType, RotationType rType)
    {
        currentLevel = level;
        moveSpeed = mSpeed;
        rotateSpeed = rSpeed;
        moveType = mType;
        rotType = rType;
    }
}
