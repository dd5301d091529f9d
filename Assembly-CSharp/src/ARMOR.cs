/*
 * Defines three armor categories numbered one to three: heavy, light and cloth.
 */
using Galnevia.Common;


public enum ARMOR
{
    eHeavy = 1,
    eLight = 2,
    eCloth = 3,
}
