/*
 * Treats a row of InputIncrementer fields as the digits of one number. It reads the number by
 * joining the digit strings and writes it back as a zero-padded value. The Up and Down keys step
 * the last digit, or the first digit while Left Shift is held, wrapping at the ends. Start must
 * run before any stepping, since it derives max and each digit's place value.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LinkInputIncrementer : MonoBehaviour {

  public InputIncrementer[] digits;
  private int max;
  private int digitLength;
  private int[] baseLookup;
  public int min = 0;
  private float delta;
  private bool keyDown;

  private void Awake() {

    if (digits == null) {
      digits = new InputIncrementer[0];
    }
  }

  private void Start() {

    NormalizeMaxValue();
    PopulateBaseLookup();
  }

  private void Update() {

    int index = digits.Length - 1;
    if (index == -1) {
      return;
    }
    if (Input.GetKey(KeyCode.LeftShift)) {
      index = 0;
    }
    if (Input.GetKeyDown(KeyCode.DownArrow)) {
      Decrement(index);
    } else if (Input.GetKeyDown(KeyCode.UpArrow)) {
      Increment(index);
    }
  }

  public int Val() {

    return int.Parse(ValString());
  }

  public string ValString() {

    string val = string.Empty;
    for (int i = 0; i < digits.Length; i ++) {
      string digitStr = digits[i].ValString();
      // Empty digits read as 0, so blank fields still produce a number.
      if (string.IsNullOrEmpty(digitStr)) {
        digitStr = "0";
      }
      val += digitStr;
    }
    return val;
  }

  public void Increment(int index = 0) {
    int newVal = Val() + GetBase(index);
    // Going past max wraps to min, and going below 0 wraps to max. For example, with two digits
    // and max 99, Increment(1) from 99 gives 0.
    if (newVal > max) {
      newVal = min;
    }
    SetValue(newVal);
  }

  public void Decrement(int index = 0) {
    int newVal = Val() - GetBase(index);
    if (newVal < 0) {
      newVal = max;
    }
    SetValue(newVal);
  }

  public void SetValue(int n) {

    int val = Mathf.Clamp(n, min, max);
    // Pads to digitLength, so 7 with three digits becomes "007", one character per field.
    string valStr = val.ToString("D" + digitLength);
    for (int i = 0; i < digits.Length; i ++) {
      int newDigit;
      if (!int.TryParse(valStr[i].ToString(), out newDigit)) {
        newDigit = 0;
      }
      digits[i].SetValue(newDigit);
    }
  }

  private void NormalizeMaxValue() {
    int totalDigits = 0;
    for (int i = 0; i < digits.Length; i ++) {
      totalDigits += digits[i].GetComponent<InputField>().characterLimit;
    }
    // The summed character limits give the digit count: three one-character fields give 10^3 - 1 =
    // 999 and a digitLength of 3.
    max = (int) Math.Ceiling(Math.Pow(10, totalDigits)) - 1;
    digitLength = (int) Math.Floor(Math.Log10(max) + 1);
  }

  private void PopulateBaseLookup() {
    int length = digits.Length;
    int exponent = 0;
    baseLookup = new int[length];
    // Place values run from right to left: with three digits the lookup is 100, 10, 1.
    for (int i = length - 1; i >= 0; i --) {
      baseLookup[i] = (int) Math.Pow(10, exponent);
      exponent ++;
    }
  }

  private int GetBase(int index) {
    if (index > baseLookup.Length - 1) {
      return 1;
    }
    return baseLookup[index];
  }
}
