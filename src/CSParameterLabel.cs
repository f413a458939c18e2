/*
 * A UILabel that also carries an integer choice index.
 */
using UnityEngine;

public class CSParameterLabel : UILabel
{
	public int choiceIndex;
}
