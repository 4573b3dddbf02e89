// The start: builds the scene, then passes each typed line to it and prints what changed.
using System;

Console.OutputEncoding = System.Text.Encoding.UTF8;
Scene.Build();
Scene.PrintChanges();
string line;
while ((line = Console.ReadLine()) != null)
{
    Scene.Handle(line);
    Scene.PrintChanges();
}
