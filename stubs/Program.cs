// Starts both stand-ins: dotnet run --project stubs -- <SQLite file> <schema YX.sql>
SqlServer.Start(args[0], args[1]);
AlipayGateway.Start();
Console.WriteLine("SQL Server stand-in on 127.0.0.1:1433, Alipay gateway stand-in on " + AlipayGateway.Prefix);
Thread.Sleep(Timeout.Infinite);
