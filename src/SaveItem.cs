using System.Xml.Serialization;
using System;

/// <summary>
/// This Class will store just what we need to save about an Item
/// So we don't pass the Class with all his varables - we also need the Slot id
/// </summary>
[Serializable]
public class SaveItem
{
    /// <summary>
    /// The slot id is stored as an XML attribute called Slot, while id and count are stored as
    /// elements.
    /// </summary>
    [XmlAttribute("Slot")]
    public int slotId;

    public int id;
    public int count;
}
