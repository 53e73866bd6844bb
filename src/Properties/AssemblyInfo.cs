using WELDEREX.Flow.Kernel;

[assembly: ProcessflowExtention]
