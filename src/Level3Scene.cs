/*
 * Adds nothing to Chapter1Base; the level runs entirely on inherited behaviour.
 */
using UnityEngine;


public class Level3Scene : Chapter1Base 
{

}
