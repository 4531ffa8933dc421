System.Console.WriteLine("example: not written yet");
