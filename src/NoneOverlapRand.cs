using System.Collections.Generic;

/// <summary>Draws ints from a range without repeats.</summary>
public class NoneOverlapRand
{
    List<int> randomList = new List<int>();

    /// <summary>Fills the list with min..max, both included.</summary>
    public void InitRandomList(int min, int max)
    {
        randomList.Clear();
        for (int i = min; i <= max; i++)
        {
            randomList.Add(i);
        }
    }

    /// <summary>Takes the given value out of the list.</summary>
    public void PickInt(int value)
    {
        randomList.Remove(value);
    }

    public int PickRandomInt()
    {
        int index = UnityEngine.Random.Range(0, randomList.Count);
        int value = randomList[index];
        randomList.RemoveAt(index);
        return value;
    }
}
