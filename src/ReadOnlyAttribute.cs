/*
 * Declares a property attribute that has no members of its own.
 */
using UnityEngine;
 
public class ReadOnlyAttribute : PropertyAttribute{}
