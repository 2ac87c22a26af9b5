/*
 * Empty serializable save type that derives from GameSaveBase.
 */
using System;

[Serializable]
public class SoltaireSave : GameSaveBase
{

}
