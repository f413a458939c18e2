/*
 * Adds nothing to Chapter1Base; the level runs entirely on inherited behaviour.
 */
using UnityEngine;


public class Level5Scene : Chapter1Base 
{

}
