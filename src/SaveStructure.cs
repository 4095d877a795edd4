/*
 * Holds save data through the ISerializable pattern. Each type writes named values in
 * GetObjectData, and its deserialization constructor reads them back by the same names. The outer
 * SaveStructure writes no values. GameItems stores one item's ID, name, and position, rotation and
 * color as separate float components.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;

[Serializable]
public class SaveStructure : ISerializable
{
    public SaveStructure()
    {

    }

    /// <summary>
    /// Adds no entries, so an instance serializes with no data of its own.
    /// </summary>
    public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
    {

    }

    [Serializable]
    public class GameItems : ISerializable
    {
        public string ID;
        public string Name;
        public float posx;
        public float posy;
        public float posz;
        public float rotx;
        public float roty;
        public float rotz;
        public float colr;
        public float colg;
        public float colb;

        public GameItems()
        {
            // Strings start empty rather than null.
            ID = string.Empty;
            Name = string.Empty;
            posx = 0.0f;
            posy = 0.0f;
            posz = 0.0f;
            rotx = 0.0f;
            roty = 0.0f;
            rotz = 0.0f;
            colr = 0.0f;
            colg = 0.0f;
            colb = 0.0f;
        }

        /// <summary>
        /// Called by the formatter when deserializing. Each key must match a name written in
        /// GetObjectData, or GetValue throws SerializationException.
        /// </summary>
        public GameItems(SerializationInfo info, StreamingContext ctxt)
        {
            ID = (string)info.GetValue("ID", typeof(string));
            Name = (string)info.GetValue("Name", typeof(string));
            posx = (float)info.GetValue("posx", typeof(float));
            posy = (float)info.GetValue("posy", typeof(float));
            posz = (float)info.GetValue("posz", typeof(float));
            rotx = (float)info.GetValue("rotx", typeof(float));
            roty = (float)info.GetValue("roty", typeof(float));
            rotz = (float)info.GetValue("rotz", typeof(float));
            // Only red, green and blue are stored, with no alpha component.
            colr = (float)info.GetValue("colr", typeof(float));
            colg = (float)info.GetValue("colg", typeof(float));
            colb = (float)info.GetValue("colb", typeof(float));
        }

        public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            info.AddValue("ID", ID);
            info.AddValue("Name", Name);
            info.AddValue("posx", posx);
            info.AddValue("posy", posy);
            info.AddValue("posz", posz);
            info.AddValue("rotx", rotx);
            info.AddValue("roty", roty);
            info.AddValue("rotz", rotz);
            info.AddValue("colr", colr);
            info.AddValue("colg", colg);
            info.AddValue("colb", colb);
        }
    }

}
