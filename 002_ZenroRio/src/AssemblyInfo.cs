[assembly: System.Reflection.AssemblyVersionAttribute("17.4.0.0")]
