# make build: both parts, the stand-in register and the C stand-ins; make test: the tests.
APP = 002_TestGalriNex/bin/Debug/net48

build:
	dotnet build GalriNex.slnx

test: build
	dotnet test tests --no-build

.PHONY: build test
