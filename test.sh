cd src/Oscova_Console && mkdir -p obj && rm -f *.bin obj/ran
printf '#!/bin/sh\ntouch obj/ran\n' > obj/notepad && chmod +x obj/notepad
out=$(printf 'hello\nopen notepad\nexit\n' | PATH="$PWD/obj:$PATH" dotnet run); sleep 1
case $out in *'	Hint - '*'Indent: open-app'*) ls obj/ran Trained_Model.bin vendor.bin >/dev/null && echo '1 passed, 0 failed' && exit; esac
echo "$out
0 passed, 1 failed"; exit 1
