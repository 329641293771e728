/*
 * UnityEvent that carries a SaveFile; being Serializable lets it be wired in the Inspector.
 */
using System;
using UnityEngine.Events;

[Serializable]
public class SaveLoadEvent : UnityEvent<SaveFile>
{
   
}
