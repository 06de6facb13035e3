using Xunit;

// Aplikacja trzyma stan w statycznych obiektach (Biezace, Pomocnicza, Watek): testy idą po kolei.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
