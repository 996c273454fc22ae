/*
 * Asset holding a tech prop's name, icons and Wwise sound event.
 */
using UnityEngine;
using AK.Wwise;

[CreateAssetMenu(menuName = "New Tech Prop", fileName = "TechProp_")]
public class TechProp : ScriptableObject
{
    public string propName;
    public Sprite icon;
    public Sprite missingIcon;
    public AK.Wwise.Event techEvent;
}
