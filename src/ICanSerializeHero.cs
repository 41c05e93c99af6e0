/*
 * Hero serialization to and from a Hashtable.
 */
using UnityEngine;
using System.Collections;

public interface ICanSerializeHero
{
    Hashtable Serialize();
    void Deserialize( Hashtable hashtable );
}
