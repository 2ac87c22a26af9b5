/*
 * Wraps one integer index in a class that Unity can serialize.
 */
using System;
using UnityEngine;

[Serializable]
public class OneLineMove {

    public int Index;

    public OneLineMove(int index) {
        Index = index;
    }
}
