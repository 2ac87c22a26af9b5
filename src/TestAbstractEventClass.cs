/*
 * Two plain classes: TestB adds a public field to TestA's property.
 */
using System;
using UnityEngine;

public class TestA
{
    public String stringA { get; set; }
}

public class TestB : TestA
{
    public string stringB;
}
