/*
 * Chapter1Base level with no behaviour of its own.
 */
using UnityEngine;

public class Level2Scene : Chapter1Base
{
}
