/*
 * Plain data that pairs a resource type with its integer price.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResourceTypeAndPrice
{
    public ResourceType resourceType;
    public int price;
}
