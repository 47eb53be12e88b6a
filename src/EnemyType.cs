/*
 * Lists enemy kinds, with None at -1 meaning no type.
 */
using UnityEngine;

public enum EnemyType {
    None = -1,
    Slime,//0
    Cactus,//1
    Chomper,//2
}
