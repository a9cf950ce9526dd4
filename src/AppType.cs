/*
 * Lists the two app distribution types the game can be built as.
 */
using UnityEngine;
using System.Xml.Serialization;



public enum AppType
{
    GooglePlay_iOsFree,
    Amazon_iOsFull
}
