/*
 * Holds a fixed number of message components as one serializable message.
 */
using System;
using UnityScript.Lang;

[Serializable()]
public class Message : System.Object
{
    public MessageComponent[] component;

    public Message(int size) : base()
    {
        // Every slot starts null until assigned.
        component = new MessageComponent[size];
    }
}
