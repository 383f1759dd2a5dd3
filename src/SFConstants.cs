/*
 * Holds static font set names and their character strings. fsArray has four entries matching the
 * first four names, so Custom Value has no preset string.
 */
using UnityEngine;

public class SFConstants : MonoBehaviour
{

    public static string[] FontSetsArray = new string[] { "Full Character Set", "Uppercase Alphabet", "Lowercase Alphabet", "Digits Only", "Custom Value"};
    public static string[] fsArray = new string[] { "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789.,;:?!-_~#\"\'&()[]|`\\/@°+=*$£€<>%", "ABCDEFGHIJKLMNOPQRSTUVWXYZ", "abcdefghijklmnopqrstuvwxyz", "0123456789" };
}
