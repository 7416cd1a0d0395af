/*
 * A serializable record of a shop product: its item, price, title and description.
 */
using UnityEngine;
using System;

[System.Serializable]
public class productobject
{
	public Transform productItem;
	public int productPrice = 0;
	public String productTitle;
	public String productDescription;
}
