/*
 * Fills a ContiguousCollection<int>, prints its contents, an index lookup and a removal, then adds
 * Planets through a factory that receives each index from the collection.
 */
using System;

using GarsaNo.Collections;

namespace GarsaNo.Example
{
    public static class Program
    {
        public static void Main()
        {
            var Numbers = new ContiguousCollection<int>();
            Numbers.Add(10);
            Numbers.Add(20);
            Numbers.AddRange(new[] { 30, 40, 50 });
            Console.WriteLine($"Numbers: {string.Join(", ", Numbers)} (Count {Numbers.Count})");
            Console.WriteLine($"IndexOf(40): {Numbers.IndexOf(40)}");
            Console.WriteLine($"Remove(20): {Numbers.Remove(20)} -> {string.Join(", ", Numbers)}");

            var Planets = new IIndexedCollection<Planet>();
            foreach (string Name in new[] { "Mercury", "Venus", "Earth" })
            {
                // Name is a fresh variable on each foreach pass, so each factory captures its own
                // name even if it is called later.
                Planets.IndexedObjectAdd(Index => new Planet(Index, Name));
            }
            foreach (Planet Each in Planets)
            {
                Console.WriteLine($"Planet {Each.Index}: {Each.Name}");
            }
        }
    }
}
