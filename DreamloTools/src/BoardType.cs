/*
 * Defines the BoardType enum with two values, Main and Others.
 */
using UnityEngine;
using UnityEngine.UI;

enum BoardType { Main, Others }
