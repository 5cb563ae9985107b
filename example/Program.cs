// What a desktop client does through COM: create KGnItems, open the channel, log in, then call the
// server. Arguments: host port user password sql.
namespace Example
{
    using System;
    using KGnItemsBD;

    public static class Program
    {
        public static int Main(string[] args)
        {
            KGnItems items = new KGnItems();
            items.Set_Appserver(args[0], args[1]);

            object dataOut;
            string error;
            if (items.ProgramLogin(new object[] { args[2], args[3] }, out dataOut, out error) == 1)
            {
                Console.WriteLine(error);
                return 1;
            }

            Console.WriteLine("Fecha del servidor: " + items.BuscarFechaServidor());
            items.EjecutarSQL(new object[] { args[4] }, out dataOut, out error);
            Console.WriteLine("EjecutarSQL: " + string.Join(" | ", (object[])dataOut));
            items.Dispose();
            return 0;
        }
    }
}
